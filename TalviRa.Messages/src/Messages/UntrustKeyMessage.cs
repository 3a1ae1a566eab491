/*
 * Names one key, by its 16-bit id, that the lock stops trusting. Parse and CreateBody read and
 * write only that id, and the base ToString is used because none is overridden here.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class UntrustKeyMessage : Message
    {
        public UntrustKeyMessage(IProtocol protocol, KeyID keyID) : base(MessageType.UntrustKey, protocol)
        {
            KeyID = keyID;
        }

        public KeyID KeyID { get; }

        /// <summary>
        /// Body layout: 2-byte id of the key the lock no longer trusts.
        /// </summary>
        public static UntrustKeyMessage Parse(IProtocol protocol, byte[] data)
        {
            // Reads the first two bytes. A shorter body makes BitConverter throw, and any extra
            // bytes are ignored.
            return new UntrustKeyMessage(protocol, (KeyID)BitConverter.ToUInt16(data, 0));
        }

        public override byte[] CreateBody()
        {
            var body = new List<byte>();
            body.AddBytes((ushort)KeyID);
            return body.ToArray();
        }
    }
}
