namespace CalreMex.EvneRo.Common.Dtos
{
    /// <summary>
    /// The base type for API responses.
    /// </summary>
    public abstract class ApiResponse
    {
        /// <summary>
        /// Optional message of the response
        /// </summary>
        public string Message { get; set; }
    }
}
