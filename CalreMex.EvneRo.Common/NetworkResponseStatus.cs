/*
 * Outcome of a network call; Success is declared first, so it is the default.
 */
namespace CalreMex.EvneRo.Common
{
    public enum NetworkResponseStatus
    {
        Success,
        AuthenticationError,
        CommunicationError,
        WebServiceError
    }
}
