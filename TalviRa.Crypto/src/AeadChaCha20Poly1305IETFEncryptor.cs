/*
 * Seals and opens messages with ChaCha20-Poly1305 (IETF). The key is a shared secret that each
 * call derives by scalar multiplication of one party's secret key and the other's public key.
 * EncryptBox splits the sealed output into ciphertext and tag. Encrypt flattens that box to nonce,
 * ciphertext and tag, which is the layout the public Decrypt slices apart.
 */
using System.Linq;
using Sodium;

namespace TalviRa.Crypto
{
    public class AeadChaCha20Poly1305IETFEncryptor
    {
        private const int MAC_LENGTH = 16;
        private const int NONCE_LENGTH = 12;

        public CryptoBox EncryptBox(byte[] secretKey, byte[] publicKey, byte[] message, byte[] nonce = null, byte[] additionalData = null)
        {
            if (nonce == null)
                nonce = SecretAeadChaCha20Poly1305IETF.GenerateNonce();
            var cipher = SecretAeadChaCha20Poly1305IETF.Encrypt(message, nonce, CalculateSharedSecret(secretKey, publicKey), additionalData);
            // The tag is the last 16 bytes, so a 5-byte message seals to 21 bytes and splits into
            // 5 and 16.
            var length = cipher.Length - MAC_LENGTH;
            var encrypted = cipher[0..length];
            var mac = cipher[length..];
            // The three-part tuple becomes a box whose AdditionalData is null, so the caller must
            // keep additionalData for decryption.
            return (encrypted, mac, nonce);
        }
        public byte[] Encrypt(byte[] secretKey, byte[] publicKey, byte[] message, byte[] nonce = null, byte[] additionalData = null) => EncryptBox(secretKey, publicKey, message, nonce, additionalData).Serialize();

        public byte[] Decrypt(byte[] secretKey, byte[] publicKey, byte[] cipher, byte[] additionalData = null) => Decrypt(secretKey, publicKey, cipher[NONCE_LENGTH..], cipher[0..NONCE_LENGTH], additionalData);

        public byte[] DecryptBox(byte[] secretKey, byte[] publicKey, CryptoBox box) => Decrypt(secretKey, publicKey, box.Cipher.Concat(box.MAC).ToArray(), box.Nonce, box.AdditionalData);

        internal byte[] Decrypt(byte[] secretKey, byte[] publicKey, byte[] cipher, byte[] nonce, byte[] additionalData = null) => SecretAeadChaCha20Poly1305IETF.Decrypt(cipher, nonce, CalculateSharedSecret(secretKey, publicKey), additionalData);

        internal byte[] CalculateSharedSecret(byte[] secretKey, byte[] publicKey) => ScalarMult.Mult(secretKey, publicKey);
    }
}
