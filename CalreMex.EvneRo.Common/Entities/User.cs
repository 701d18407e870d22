using Newtonsoft.Json;

namespace CalreMex.EvneRo.Common.Entities
{
    /// <summary>
    /// The signed-in user and that user's permissions.
    /// </summary>
    public class User
    {
        public string Username { get; set; }

        /// <summary>
        /// Sent as "Name" by the server.
        /// </summary>
        [JsonProperty("Name")]
        public string DisplayName { get; set; }

        public bool HasOwnPassword { get; set; }

        public UserPermissions Permissions { get; set; }

        public bool IsValid { get; set; }

        /// <summary>
        /// How the session was authenticated, e.g. "AuthToken".
        /// </summary>
        public string AuthenticationType { get; set; }

        public bool IsAuthenticated { get; set; }
    }
}
