/*
 * Encrypts and decrypts text with AES in CBC mode with PKCS7 padding, using a key derived again on
 * every call from the current app settings, and hashes text with SHA-256. The stream variants and
 * the string variants share the same private encrypt and decrypt helpers; the string variants
 * carry the ciphertext as Base64. Failures are logged and reported through the return value
 * instead of thrown: false for Encrypt, null for Decrypt, and an empty string for the string
 * methods.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using PCLCrypto;
using System;
using System.IO;
using System.Text;

namespace CalreMex.EvneRo.Services.Cryptography
{
    public class CryptographyService : ICryptographyService
    {
        #region Private Fields

        private readonly ISettingsService settingsService;

        private readonly ILoggingService loggingService;

        #endregion Private Fields

        #region Public Constructors

        public CryptographyService(ISettingsService settingsService, ILoggingService loggingService)
        {
            this.settingsService = settingsService;
            this.loggingService = loggingService;
        }

        #endregion Public Constructors

        #region Private Properties

        /// <summary>
        /// The secret is the stored password under certificate auth and the username under any
        /// other auth type. Changing it, or the app instance id used as the salt, changes the key,
        /// so data written before the change won't decrypt to the same text afterwards.
        /// </summary>
        private string Password => settingsService.AppSettings.AuthType == AuthType.Certificate ? settingsService.AppSettings.Password : settingsService.AppSettings.Username;

        private string Salt => settingsService.AppSettings.AppInstanceId;

        #endregion Private Properties

        #region Public Methods

        public bool Encrypt(string data, Stream stream)
        {
            if (string.IsNullOrWhiteSpace(data) || stream == null)
            {
                return false;
            }

            try
            {
                byte[] encryptedData = EncryptUsingAes(data, Password, Salt);
                // Writing starts at the stream's current position.
                stream.Write(encryptedData, 0, encryptedData.Length);

                if (stream.CanSeek)
                {
                    // Cutting the stream at the end of what was just written drops leftover bytes
                    // from older, longer content; otherwise Decrypt would read them back as part
                    // of the ciphertext.
                    stream.SetLength(stream.Position);
                }

                return true;
            }
            catch (Exception e)
            {
                loggingService.LogInformation($"CS: Failed encrypting data. Error message: {e.Message}");
                return false;
            }
        }

        public string EncryptString(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                return string.Empty;
            }

            try
            {
                byte[] encryptedData = EncryptUsingAes(data, Password, Salt);

                return Convert.ToBase64String(encryptedData);
            }
            catch (Exception e)
            {
                loggingService.LogInformation($"CS: Failed encrypting data. Error message: {e.Message}");
                return string.Empty;
            }
        }

        public string Decrypt(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            try
            {
                byte[] encryptedData;
                // Reads the rest of the stream from its current position in 16 KB chunks, because
                // the decryptor needs the whole ciphertext as one array.
                var buffer = new byte[16 * 1024];

                using (var ms = new MemoryStream())
                {
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ms.Write(buffer, 0, read);
                    }

                    encryptedData = ms.ToArray();
                }

                return DecryptUsingAes(encryptedData, Password, Salt);
            }
            catch (Exception e)
            {
                loggingService.LogInformation($"CS: Failed decrypting data. Error message: {e.Message}");
                return null;
            }
        }

        public string DecryptString(string data)
        {
            // Unlike EncryptString, this stops only null or empty input. Whitespace-only text goes
            // on to decoding and decryption, and any failure there is logged and returns an empty
            // string.
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }

            try
            {
                byte[] dataBytes = Convert.FromBase64String(data);
                return DecryptUsingAes(dataBytes, Password, Salt);
            }
            catch (Exception e)
            {
                loggingService.LogInformation($"CS: Failed decrypting data. Error message: {e.Message}");
                return string.Empty;
            }
        }

        public string HashData(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                return null;
            }

            try
            {
                var bytesToHash = Encoding.UTF8.GetBytes(data);
                // SHA-256 gives 32 bytes, which Base64 turns into a 44-character string.
                IHashAlgorithmProvider hasher = WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(HashAlgorithm.Sha256);
                byte[] hashedBytes = hasher.HashData(bytesToHash);

                return Convert.ToBase64String(hashedBytes);
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private static byte[] EncryptUsingAes(string data, string password, string salt)
        {
            // No key is cached: each call derives it again from the secret and salt it is given.
            var key = CreateDerivedKey(password, salt);
            ISymmetricKeyAlgorithmProvider symetricAlgoritm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            ICryptographicKey encriptionKey = symetricAlgoritm.CreateSymmetricKey(key);

            return WinRTCrypto.CryptographicEngine.Encrypt(encriptionKey, Encoding.UTF8.GetBytes(data));
        }

        private static string DecryptUsingAes(byte[] data, string password, string salt)
        {
            var key = CreateDerivedKey(password, salt);
            ISymmetricKeyAlgorithmProvider symetricAlgorithm = WinRTCrypto.SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            ICryptographicKey encriptionKey = symetricAlgorithm.CreateSymmetricKey(key);

            byte[] decryptedData = WinRTCrypto.CryptographicEngine.Decrypt(encriptionKey, data);

            // UTF-8 decoding mirrors the UTF-8 encoding done before encryption.
            return Encoding.UTF8.GetString(decryptedData, 0, decryptedData.Length);
        }

        private static byte[] CreateDerivedKey(string password, string salt)
        {
            var saltBytes = Encoding.UTF8.GetBytes(salt);

            // Derives 32 key bytes, which makes an AES-256 key, from the secret and salt over 1000
            // iterations. Decryption gets the same key only with the same secret, salt, count and
            // length.
            return NetFxCrypto.DeriveBytes.GetBytes(password, saltBytes, 1000, 32);
        }

        #endregion Private Methods
    }
}
