using System.Collections.Generic;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;

namespace TalviRa.Messages
{
    public class Envelope : IEnvelope
    {
        public Envelope(KeyID keyID, IMessage message)
        {
            KeyID = keyID;
            Message = message;
        }

        public KeyID KeyID { get; }
        public IMessage Message { get; }

        /// <summary>
        /// Layout is a 2-byte length of the message bytes, a 2-byte KeyID, then the message itself,
        /// so the header is always 4 bytes.
        /// </summary>
        public byte[] ToBytes()
        {
            var message = Message.ToBytes();
            var list = new List<byte>();
            // The length is cast to ushort, so a message longer than 65535 bytes would wrap and
            // the prefix would no longer match the body.
            list.AddBytes((ushort) message.Length);
            list.AddBytes((ushort) KeyID);
            list.AddRange(message);
            
            return list.ToArray();
        }
        
        /// <param name="encryptor">IEncryptor used for encryption</param>
        /// <param name="senderPrivateKey">The private key of the sender </param>
        /// <param name="receiverPublicKey">The public key of the receiver</param>
        /// <returns>The bytes representation of the message</returns>
        public byte[] ToEncryptedBytes(IEncryptor encryptor, byte[] senderPrivateKey, byte[] receiverPublicKey)
        {
            // Passing null makes the encryptor generate its own random nonce.
            return ToEncryptedBytes(encryptor, senderPrivateKey, receiverPublicKey, null);
        }

        public string ToBase64()
        {
            return System.Convert.ToBase64String(ToBytes());
        }

        /// <param name="encryptor">IEncryptor used for encryption</param>
        /// <param name="senderPrivateKey">The private key of the sender </param>
        /// <param name="receiverPublicKey">The public key of the receiver</param>
        /// <returns>The base64 representation of the message</returns>
        public string ToEncryptedBase64(IEncryptor encryptor, byte[] senderPrivateKey, byte[] receiverPublicKey)
        {
            return ToEncryptedBase64(encryptor, senderPrivateKey, receiverPublicKey, null);
        }

        /// <param name="encryptor">IEncryptor used for encryption</param>
        /// <param name="senderPrivateKey">The private key of the sender </param>
        /// <param name="receiverPublicKey">The public key of the receiver</param>
        /// <param name="nonce">The nonce to use to encrypt the message</param>
        /// <returns>The bytes representation of the envelope</returns>
        internal byte[] ToEncryptedBytes(IEncryptor encryptor, byte[] senderPrivateKey, byte[] receiverPublicKey, byte[] nonce = null)
        {
            var message = Message.ToBytes();
            var encryptedMessage = nonce == null ?               
                encryptor.Encrypt(message, senderPrivateKey, receiverPublicKey) :
                encryptor.Encrypt(message, senderPrivateKey, receiverPublicKey, nonce);

            var list = new List<byte>();
            // The length covers the encrypted bytes, which include the 24-byte nonce, not the
            // plain message length.
            list.AddBytes((ushort) encryptedMessage.Length);
            list.AddBytes((ushort) KeyID);
            list.AddRange(encryptedMessage);
            
            return list.ToArray();
        }

        /// <param name="encryptor">IEncryptor used for encryption</param>
        /// <param name="senderPrivateKey">The private key of the sender </param>
        /// <param name="receiverPublicKey">The public key of the receiver</param>
        /// <param name="nonce">The nonce to use to encrypt the message</param>
        /// <returns>The bytes representation of the envelope</returns>        
        internal string ToEncryptedBase64(IEncryptor encryptor, byte[] senderPrivateKey, byte[] receiverPublicKey, byte[] nonce = null)
        {
            return System.Convert.ToBase64String(ToEncryptedBytes(encryptor, senderPrivateKey, receiverPublicKey, nonce));
        }
    }
}
