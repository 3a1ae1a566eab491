/*
 * Sends the app's public key to start setup. Parse keeps only the key length of bytes, and
 * CreateBody returns the stored key.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class SetupRequestMessage : Message
    {
        public SetupRequestMessage(IProtocol protocol, byte[] appPublicKey) : base(MessageType.SetupRequest, protocol)
        {
            AppPublicKey = appPublicKey;
        }

        public byte[] AppPublicKey { get; }

        /// <summary>
        /// Body layout: the app's 32-byte public key (the mirror of SetupResponseMessage).
        /// </summary>
        public static SetupRequestMessage Parse(IProtocol protocol, byte[] data)
        {
            // Cuts the body to Encryptor.KeyLength bytes, so anything after the key is dropped.
            return new SetupRequestMessage(protocol, data.SubArray(0, Encryptor.KeyLength));
        }

        public override string ToString()
        {
            return base.ToString() + " AppKey: " + AppPublicKey.Hex();
        }

        public override byte[] CreateBody()
        {
            // The key is sent as stored, with no length check against Encryptor.KeyLength.
            return AppPublicKey;
        }
    }
}
