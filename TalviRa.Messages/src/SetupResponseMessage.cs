/*
 * Models a setup response whose whole body is the lock's public key; instances come from an
 * existing header, a protocol, or Parse over received bytes, and CreateBody writes the key back
 * out as the body.
 */
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;
using System.Collections.Generic;

namespace TalviRa.Messages
{
    public class SetupResponseMessage : Message
    {
        public SetupResponseMessage(IMessageHeader header, byte[] lockPublicKey) : base(header)
        {
            LockPublicKey = lockPublicKey;
        }
        
        /// <summary>
        /// Unlike the header overload, this one has the base build a fresh header typed as
        /// SetupResponse for the given protocol.
        /// </summary>
        public SetupResponseMessage(IProtocol protocol, byte[] lockPublicKey) : base(MessageType.SetupResponse, protocol)
        {
            LockPublicKey = lockPublicKey;
        }

        public byte[] LockPublicKey { get; }


        public static SetupResponseMessage Parse(IProtocol protocol, byte[] data)
        {
            // Only the first 32 bytes are read as the lock's public key; any later bytes are
            // ignored.
            return new SetupResponseMessage(protocol, data.SubArray(0, Encryptor.KeyLength));
        }
        
        public override string ToString()
        {
            return base.ToString() + " LockKey: " + LockPublicKey.Hex();
        }

        /// <summary>
        /// The body is the key bytes alone with no length prefix, so Parse reads it back only up to
        /// Encryptor.KeyLength.
        /// </summary>
        public override byte[] CreateBody()
        {
            List<byte> body = new List<byte>();
            body.AddRange(LockPublicKey);
            return body.ToArray();
        }
    }
}
