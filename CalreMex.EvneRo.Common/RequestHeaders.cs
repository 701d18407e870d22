namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to request header data.
    /// </summary>
    public class RequestHeaders
    {
        /// <summary>
        /// Provides the name of the AcceptLanguage header.
        /// </summary>
        public const string AcceptLanguageHeaderName = "Accept-Language";

        /// <summary>
        /// Provides the name of the Authorization header.
        /// </summary>
        public const string AuthorizationHeaderName = "Authorization";

        /// <summary>
        /// Provides the name of the CodeBaseVersion header.
        /// </summary>
        public const string CodeBaseVersionHeaderName = "X-CodeBaseVersion";

        /// <summary>
        /// Provides the name of the ContentType header.
        /// </summary>
        public const string ContentTypeHeaderName = "Content-Type";

        /// <summary>
        /// Identifies the name of the DeviceId header.
        /// </summary>
        public const string DeviceIdHeaderName = "X-DeviceId";

        /// <summary>
        /// Identifies the name of the DeviceOsType header.
        /// </summary>
        public const string DeviceOsTypeHeaderName = "X-DeviceOsType";

        /// <summary>
        /// Identifies the name of the DeviceOsVersion header.
        /// </summary>
        public const string DeviceOsVersionHeaderName = "X-DeviceOsVersion";

        /// <summary>
        /// Identifies the name of the IsDebugBuild header.
        /// </summary>
        public const string IsDebugBuildHeaderName = "X-IsDebugBuild";

        /// <summary>
        /// Provides access to the value of the AcceptLanguage header.
        /// </summary>
        public string AcceptLanguage { get; set; }

        /// <summary>
        /// Provides access to the value of the Authorization header.
        /// </summary>
        public string Authorization { get; set; }

        /// <summary>
        /// Provides access to the value of the ClientId header.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Provides access to the value of the CodeBaseVersion header.
        /// </summary>
        public string CodeBaseVersion { get; set; }

        /// <summary>
        /// Provides access to the value of the ContentType header.
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// Provides access to the value of the DeviceId header.
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Provides access to the value of the DeviceOsType header.
        /// </summary>
        public string DeviceOsType { get; set; }

        /// <summary>
        /// Provides access to the value of the DeviceOsVersion header.
        /// </summary>
        public string DeviceOsVersion { get; set; }
    }
}
