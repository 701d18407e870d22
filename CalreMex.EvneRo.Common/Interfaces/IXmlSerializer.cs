namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// A serializer that writes and reads XML.
    /// </summary>
    public interface IXmlSerializer : ISerializer
    {
    }
}
