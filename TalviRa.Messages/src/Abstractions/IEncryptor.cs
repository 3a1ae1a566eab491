namespace TalviRa.Messages.Abstractions
{
    /// <summary>
    /// Public-key box encryption; the cipher text carries its nonce in front.
    /// </summary>
    public interface IEncryptor
    {
        byte[] Encrypt(byte[] message, byte[] privateKey, byte[] publicKey);
        byte[] Encrypt(byte[] message, byte[] privateKey, byte[] publicKey, byte[] nonce);
        byte[] Decrypt(byte[] cipherText, byte[] privateKey, byte[] publicKey);
    }
}
