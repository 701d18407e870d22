namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// A concrete class with only an empty constructor, so it holds no state or behaviour.
    /// </summary>
    public class IDataCheckingService
    {
        public IDataCheckingService()
        {
        }
    }
}
