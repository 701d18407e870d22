/*
 * Encrypts and decrypts strings, either directly or to and from a stream, and hashes strings.
 */
using System.IO;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface ICryptographyService
    {
        bool Encrypt(string data, Stream stream);
        string EncryptString(string data);
        string Decrypt(Stream stream);
        string DecryptString(string data);
        string HashData(string data);
    }
}
