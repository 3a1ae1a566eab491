/*
 * Seals and opens messages with libsodium's public-key box, using a 24-byte nonce that is
 * generated when none is given. Encrypt writes the nonce before the sealed bytes, and Decrypt
 * slices it off again.
 */
using System.Linq;
using Sodium;

namespace TalviRa.Crypto
{

    public class PublicBoxEncryptor
    {
        private const byte MAC_LENGTH = 16;
        private const byte NONCE_LENGTH = 24;
        public byte[] Encrypt(byte[] secretKey, byte[] publicKey, byte[] message, byte[] nonce = null)
        {
            if (nonce == null)
                nonce = PublicKeyBox.GenerateNonce();
            return nonce.Concat(PublicKeyBox.Create(message, nonce, secretKey, publicKey)).ToArray();
        }
        public byte[] Decrypt(byte[] secretKey, byte[] publicKey, byte[] cipher) => PublicKeyBox.Open(cipher[NONCE_LENGTH..], cipher[0..NONCE_LENGTH], secretKey, publicKey);
        public CryptoBox EncryptBox(byte[] secretKey, byte[] publicKey, byte[] message, byte[] nonce = null)
        {
            if (nonce == null)
                nonce = PublicKeyBox.GenerateNonce();
            var crypt = PublicKeyBox.Create(message, nonce, secretKey, publicKey);
            // The last 16 bytes go to MAC and the rest to Cipher. DecryptBox joins them in the
            // same order, so serializing this box gives the same bytes as Encrypt.
            var length = crypt.Length - MAC_LENGTH;

            var mac = crypt[length..];
            crypt = crypt[..length];

            return (crypt, mac, nonce);

        }
        public byte[] DecryptBox(byte[] secretKey, byte[] publicKey, CryptoBox box) => PublicKeyBox.Open(box.Cipher.Concat(box.MAC).ToArray(), box.Nonce, secretKey, publicKey);
    }
}
