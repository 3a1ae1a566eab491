/*
 * Turns protobuf messages into wire bytes and back. On the way out, a message goes into a Telegram
 * that records its MessageType and its encoded bytes. The Telegram then goes into an Envelope,
 * either as plain bytes or as a box sealed by the shared Encryptor. On the way in, the Envelope is
 * parsed and opened if IsEncrypted, and the Telegram's MessageType is mapped back by reflection to
 * a class in this assembly. Both directions depend on a class name matching a MessageType member
 * name, ignoring case.
 */
using System;
using System.Linq;
using System.Reflection;
using TalviRa.Crypto;
using Google.Protobuf;
using static System.BitConverter;

namespace TalviRa.Protocol
{
    public static class MessageSerializer
    {
        private static AeadChaCha20Poly1305IETFEncryptor Encryptor { get; } =
            new AeadChaCha20Poly1305IETFEncryptor();
        
        public static Telegram ToTelegram(this IMessage message, ulong challenge=0, ulong messageId=0) => new Telegram
        {
            Challenge = challenge,
            MessageId = messageId,
            MessageType = message.ToMessageType(),
            Message = message.ToByteString()
        };

        /// <summary>
        /// This path is always plaintext and always sends MessageId 0; only WrapAndEncrypt passes a
        /// caller's message id.
        /// </summary>
        public static Envelope WrapInEnvelope(this IMessage message, ulong challenge=0) =>
            new() { Telegram = ToTelegram(message, challenge, 0).ToByteString() };

        public static byte[] WrapAndSerialize(this IMessage message, ulong challenge=0) =>
            WrapInEnvelope(message, challenge).ToByteArray();
        
        /// <summary>
        /// keyId goes into EncryptBox as four bytes in the machine's byte order and into the
        /// envelope through ToEnvelope; a null nonce is passed on to EncryptBox as it is.
        /// </summary>
        public static byte[] WrapAndEncrypt(this IMessage message, byte[] secretKey, byte[] publicKey, uint keyId,
            ulong challenge=0, ulong messageId = 0, byte[]? nonce=null) =>
            Encryptor.EncryptBox(secretKey, publicKey, ToTelegram(message, challenge, messageId).ToByteArray(), nonce, GetBytes(keyId))
                .ToEnvelope(keyId).ToByteArray();

        public static IMessage Decrypt(byte[] secretKey, byte[] publicKey, byte[] envelopeBytes)
        {
            var envelope = Envelope.Parser.ParseFrom(envelopeBytes);
            
            // An encrypted envelope is opened with the key pair; otherwise the keys are not used
            // and the plain Telegram is read.
            if (envelope.IsEncrypted)
            {
                return ParseMessage(Telegram.Parser.ParseFrom(Encryptor.DecryptBox(secretKey, publicKey, envelope.ToCryptoBox())));
            }

            return UnwrapMessage(envelope);
        }

        public static Telegram DecryptAndUnwrap(byte[] envelopeBytes, byte[]? secretKey, byte[]? publicKey)
        {
            var envelope = Envelope.Parser.ParseFrom(envelopeBytes);
            
            // The keys may be null for plaintext envelopes; they are checked and used only when
            // the envelope is encrypted.
            if (envelope.IsEncrypted)
            {
                if (secretKey == null) throw new ArgumentNullException(nameof(secretKey));
                if (publicKey == null) throw new ArgumentNullException(nameof(publicKey));
                return Telegram.Parser.ParseFrom(Encryptor.DecryptBox(secretKey, publicKey, envelope.ToCryptoBox()));
            }
            return Telegram.Parser.ParseFrom(envelope.Telegram);
        }
        
        public static IMessage DeserializeAndUnwrapMessage(byte[] envelope) {
            return UnwrapMessage(Envelope.Parser.ParseFrom(envelope));
        }

        public static IMessage UnwrapMessage(this Envelope envelope) => ParseMessage(Telegram.Parser.ParseFrom(envelope.Telegram));
        public static IMessage ParseMessage(this Telegram telegram)
        {
            var typeName = telegram.MessageType.ToString().ToLowerInvariant();
            
            // Find message type of telegram
            var protocolType = Assembly.GetAssembly(typeof(MessageSerializer)).GetTypes().Where(t => t.Name.ToLowerInvariant() == typeName).FirstOrDefault();
            if (protocolType == null) throw new UnsupportedMessageTypeException(telegram.MessageType);
            
            // Get Parser instance
            var protoParser = protocolType.GetProperty("Parser", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            // Get ParseFrom method, given the parser type
            MethodInfo method = protoParser
                .GetType()
                .GetMethod("ParseFrom", new[] {typeof(byte[])});

            // The matched class must have a public static Parser property; its ParseFrom(byte[])
            // overload is found on the parser's runtime type and called with the inner message
            // bytes.
            return (IMessage) method.Invoke(protoParser, new[] {telegram.Message.ToByteArray()});
        }

        public static MessageType ToMessageType(this IMessage message) => ConvertTypeToMessageType(message.GetType());

        public static MessageType ConvertTypeToMessageType(Type type)
        {
            // The match ignores case, so a class maps to the enum member with the same name in any
            // casing; a name with no member throws UnsupportedMessageException.
            if (Enum.TryParse<MessageType>(type.Name, true, out var messageType))
            {
                return messageType;
            }

            throw new UnsupportedMessageException(type);
        }

        /// <summary>
        /// Reads the first 8 bytes of a freshly generated box nonce as a ulong, in the machine's
        /// byte order.
        /// </summary>
        public static ulong RandomUlong() => ToUInt64(Sodium.PublicKeyBox.GenerateNonce()[..8]);
    }
}
