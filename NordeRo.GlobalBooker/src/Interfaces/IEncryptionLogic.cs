namespace NordeRo.GlobalBooker.Interfaces
{
    /// <summary>
    /// Encrypts and decrypts the card and gateway strings; KeyVersion is the 0-based key index,
    /// null when the strings are kept in plain text.
    /// </summary>
    public interface IEncryptionLogic
    {
        int? KeyVersion { get; }

        string Encrypt(string plainText);

        string Decrypt(string cipherText);
    }
}
