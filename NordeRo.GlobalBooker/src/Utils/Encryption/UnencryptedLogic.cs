using NordeRo.GlobalBooker.Interfaces;

namespace NordeRo.GlobalBooker.Utils.Encryption
{
    /// <summary>
    /// Pass-through used where no key version is given: the strings are plain text.
    /// </summary>
    public class UnencryptedLogic : IEncryptionLogic
    {
        public int? KeyVersion => null;

        public string Encrypt(string plainText) => plainText;

        public string Decrypt(string cipherText) => cipherText;
    }
}
