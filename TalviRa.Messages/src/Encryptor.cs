/*
 * Wraps libsodium's public-key box. Encrypt seals a message for a key pair and puts the nonce in
 * front of the box, and Decrypt splits that nonce off again before opening, so both sides use the
 * same nonce-then-box layout.
 */
using System.Linq;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Extensions;

namespace TalviRa.Messages
{
    public class Encryptor : IEncryptor
    {
        public const int KeyLength = 32;
        
        public byte[] Encrypt(byte[] message, byte[] privateKey, byte[] publicKey)
        {
            var nonce = Sodium.PublicKeyBox.GenerateNonce();
        
            return Encrypt(message, privateKey, publicKey, nonce);
        }
        
        public byte[] Encrypt(byte[] message, byte[] privateKey, byte[] publicKey, byte[] nonce)
        {
            var encryptedMessage = Sodium.PublicKeyBox.Create(message, nonce, privateKey, publicKey);
        
            return nonce.Concat(encryptedMessage).ToArray();
        }

        public byte[] Decrypt(byte[] cipherText, byte[] privateKey, byte[] publicKey)
        {
            // A public-key box nonce is 24 bytes, matching what Encrypt puts in front.
            var nonce = cipherText.SubArray(0, 24);
            var message = cipherText.SubArray(24);
        
            return Sodium.PublicKeyBox.Open(message, nonce, privateKey, publicKey);
        }
    }
}
