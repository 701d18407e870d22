/*
 * Loading state: still loading, data available, or no data.
 */
namespace CalreMex.EvneRo.Common
{
    public enum LoadingStatus
    {
        Loading,
        DataAvailable,
        DataNotAvailable
    }
}
