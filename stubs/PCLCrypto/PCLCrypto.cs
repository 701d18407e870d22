// A stand-in of PCLCrypto for this project: the members CryptographyService calls, doing the real
// work through System.Security.Cryptography.
using System;
using System.Security.Cryptography;

namespace PCLCrypto
{
    /// <summary>
    /// Only SHA-256 is listed; PCLCrypto's own enum has further hash algorithms.
    /// </summary>
    public enum HashAlgorithm
    {
        Sha256
    }

    /// <summary>
    /// Only AES-CBC with PKCS#7 is listed; PCLCrypto's own enum has further symmetric algorithms.
    /// </summary>
    public enum SymmetricAlgorithm
    {
        AesCbcPkcs7
    }

    public interface IHashAlgorithmProvider
    {
        byte[] HashData(byte[] data);
    }

    public interface ICryptographicKey
    {
    }

    public interface ISymmetricKeyAlgorithmProvider
    {
        ICryptographicKey CreateSymmetricKey(byte[] keyMaterial);
    }

    public interface IDeriveBytes
    {
        byte[] GetBytes(string password, byte[] salt, int iterations, int countBytes);
    }

    public static class WinRTCrypto
    {
        public static HashAlgorithmProviderFactory HashAlgorithmProvider { get; } = new HashAlgorithmProviderFactory();

        public static SymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider { get; } = new SymmetricKeyAlgorithmProviderFactory();

        public static CryptographicEngine CryptographicEngine { get; } = new CryptographicEngine();
    }

    public static class NetFxCrypto
    {
        public static IDeriveBytes DeriveBytes { get; } = new Pbkdf2DeriveBytes();

        private sealed class Pbkdf2DeriveBytes : IDeriveBytes
        {
            // PBKDF2 (HMAC-SHA1), as Rfc2898DeriveBytes gives it.
            public byte[] GetBytes(string password, byte[] salt, int iterations, int countBytes)
            {
                using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, iterations))
                {
                    return pbkdf2.GetBytes(countBytes);
                }
            }
        }
    }

    public sealed class HashAlgorithmProviderFactory
    {
        public IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm)
        {
            if (algorithm != HashAlgorithm.Sha256)
            {
                throw new NotSupportedException(algorithm.ToString());
            }

            return new Sha256Provider();
        }

        private sealed class Sha256Provider : IHashAlgorithmProvider
        {
            public byte[] HashData(byte[] data)
            {
                using (var sha = SHA256.Create())
                {
                    return sha.ComputeHash(data);
                }
            }
        }
    }

    public sealed class SymmetricKeyAlgorithmProviderFactory
    {
        public ISymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm)
        {
            if (algorithm != SymmetricAlgorithm.AesCbcPkcs7)
            {
                throw new NotSupportedException(algorithm.ToString());
            }

            return new AesProvider();
        }

        private sealed class AesProvider : ISymmetricKeyAlgorithmProvider
        {
            public ICryptographicKey CreateSymmetricKey(byte[] keyMaterial) => new AesKey((byte[])keyMaterial.Clone());
        }
    }

    internal sealed class AesKey : ICryptographicKey
    {
        public AesKey(byte[] key)
        {
            Key = key;
        }

        public byte[] Key { get; }
    }

    public sealed class CryptographicEngine
    {
        // Without an IV the block chain starts from a zero IV, as the WinRT engine does, so the
        // same key decrypts what it encrypted.
        public byte[] Encrypt(ICryptographicKey key, byte[] data, byte[] iv = null) => Transform(key, data, iv, true);

        public byte[] Decrypt(ICryptographicKey key, byte[] data, byte[] iv = null) => Transform(key, data, iv, false);

        private static byte[] Transform(ICryptographicKey key, byte[] data, byte[] iv, bool encrypt)
        {
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = ((AesKey)key).Key;
                aes.IV = iv ?? new byte[aes.BlockSize / 8];

                using (var transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
