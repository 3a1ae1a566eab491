/*
 * Holds a message's type and protocol, writes them as bytes and gives value equality over the two.
 * Equals and GetHashCode read the same two properties, so headers that are equal by value hash
 * alike as long as the protocol's own equality and hash agree.
 */
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;
using System;
using System.Collections.Generic;

namespace TalviRa.Messages
{
    public class MessageHeader : IMessageHeader, IEquatable<MessageHeader>
    {
        public MessageHeader(MessageType messageType, IProtocol protocol)
        {
            this.MessageType = messageType;
            this.Protocol = protocol;
        }

        public MessageType MessageType { get; }
        /// <summary>
        /// This has a setter, and ToBytes, Equals and GetHashCode all read its current value.
        /// </summary>
        public IProtocol Protocol { get; set; }

        public static bool operator ==(MessageHeader left, MessageHeader right)
        {
            // The comparer is null-aware: two null headers are equal, and one null header is
            // unequal.
            return EqualityComparer<MessageHeader>.Default.Equals(left, right);
        }

        public static bool operator !=(MessageHeader left, MessageHeader right)
        {
            return !(left == right);
        }

        public byte[] ToBytes()
        {
            var bytes = new List<byte>();

            // The byte layout depends on this order: type value, then the protocol version value,
            // then the protocol's own bytes.
            bytes.AddBytes(this.MessageType.Value());
            bytes.AddBytes(this.Protocol.Version.Value());
            bytes.AddRange(this.Protocol.ToBytes());

            return bytes.ToArray();
        }

        public override bool Equals(object obj)
        {
            // An object of any other type becomes null here and compares unequal.
            return this.Equals(obj as MessageHeader);
        }

        public bool Equals(MessageHeader other)
        {
            return other is not null &&
                   this.MessageType == other.MessageType &&
                   EqualityComparer<IProtocol>.Default.Equals(this.Protocol, other.Protocol);
        }

        public override int GetHashCode()
        {
            int hashCode = -1641491359;
            // Uses the same seed, multiply and add scheme as Message, so overflow wraps under
            // default unchecked arithmetic.
            hashCode = (hashCode * -1521134295) + this.MessageType.GetHashCode();
            hashCode = (hashCode * -1521134295) + EqualityComparer<IProtocol>.Default.GetHashCode(this.Protocol);

            return hashCode;
        }
    }
}
