namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// A serializer that writes and reads JSON.
    /// </summary>
    public interface IJsonSerializer : ISerializer
    {
    }
}
