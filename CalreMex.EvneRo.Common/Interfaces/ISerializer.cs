/*
 * Serializes to and from strings or streams; the stream overload of Serialize returns a bool.
 */
using System.IO;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface ISerializer
    {
        string Serialize<T>(T data);

        bool Serialize<T>(Stream stream, T data);

        T Deserialize<T>(string data);

        T Deserialize<T>(Stream stream);
    }
}
