/*
 * Declares a key-pair encryption contract that seals into a box or a flat array and opens either
 * form with matching keys.
 */
namespace TalviRa.Crypto
{
    public interface IEncryptor
    {
        CryptoBox EncryptBox(byte[] secretKey, byte[] publicKey, byte[] message, byte[] nonce = null);
        byte[] Encrypt(byte[] secretKey, byte[] publicKey, byte[] message, byte[] nonce = null);
        byte[] Decrypt(byte[] secretKey, byte[] publicKey, byte[] cipher);
        byte[] DecryptBox(byte[] secretKey, byte[] publicKey, CryptoBox box);

    }
}
