using System;
using System.Security.Cryptography;
using System.Text;
using NordeRo.GlobalBooker.Interfaces;

namespace NordeRo.GlobalBooker.Utils.Encryption
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) with the key of the given 0-based key index. The text is Base64 of a
    /// fresh 16-byte IV followed by the cipher bytes. Each key is the SHA-256 of "GlobalBooker:"
    /// and the index.
    /// </summary>
    public class AES256EncryptionLogic : IEncryptionLogic
    {
        private readonly byte[] _key;

        public AES256EncryptionLogic(int keyIndex)
        {
            KeyVersion = keyIndex;
            _key = SHA256.HashData(Encoding.UTF8.GetBytes("GlobalBooker:" + keyIndex));
        }

        public int? KeyVersion { get; }

        public string Encrypt(string plainText)
        {
            if (plainText == null)
                return null;

            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                aes.GenerateIV();
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return cipherText;

            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                byte[] plain = aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16));
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
