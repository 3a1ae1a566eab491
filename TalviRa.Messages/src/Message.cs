/*
 * Serializes a message as its header bytes followed by a body that each subclass builds in
 * CreateBody, and gives value equality over those two parts. Nothing is cached, so ToBytes, Length
 * and Equals each build the body again when called.
 */
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;
using System;
using System.Collections.Generic;

namespace TalviRa.Messages
{
    /// <summary>
    /// Messages compare by header and body bytes; the hash takes the serialized length, which equal
    /// bodies share.
    /// </summary>
    public abstract class Message : IMessage, IEquatable<Message>
    {
        /// <summary>
        /// Invoked anew by ToBytes and by both sides of Equals; its result is never stored.
        /// </summary>
        public abstract byte[] CreateBody();

        /// <summary>
        /// Stores the given header without checking it for null.
        /// </summary>
        public Message(IMessageHeader header)
        {
            this.Header = header;
        }

        /// <summary>
        /// Builds a new MessageHeader from the message type and protocol.
        /// </summary>
        public Message(MessageType messageType, IProtocol protocol)
        {
            this.Header = new MessageHeader(messageType, protocol);
        }

        public IMessageHeader Header { get; }

        public UInt64 Length
        {
            // Serializes the whole message just to count its bytes, so each read runs CreateBody
            // again.
            get => (UInt64)this.ToBytes().Length;
        }

        public static bool operator ==(Message left, Message right)
        {
            // The default comparer handles nulls: two nulls are equal, one null is not, and
            // otherwise Equals(Message) decides.
            return EqualityComparer<Message>.Default.Equals(left, right);
        }

        public static bool operator !=(Message left, Message right)
        {
            return !(left == right);
        }

        public byte[] ToBytes()
        {
            List<byte> bytes = new List<byte>();

            // Header bytes come first and the body follows directly, with nothing between or after
            // them.
            bytes.AddRange(this.Header.ToBytes());

            byte[] body = this.CreateBody();

            bytes.AddRange(body);

            return bytes.ToArray();
        }

        public override string ToString()
        {
            // Gives the runtime subclass name rather than the base name.
            return this.GetType().Name;
        }

        public override bool Equals(object obj)
        {
            // An object of any other type becomes null here and so compares unequal.
            return this.Equals(obj as Message);
        }

        public bool Equals(Message other)
        {
            // A null other short-circuits before any body is built; headers compare through their
            // own Equals, and bodies compare byte by byte.
            return other is not null &&
                   EqualityComparer<IMessageHeader>.Default.Equals(this.Header, other.Header) &&
                   System.Linq.Enumerable.SequenceEqual(this.CreateBody(), other.CreateBody());
        }

        /// <summary>
        /// Hashes the header and the length, so equal messages share a hash code; the
        /// multiplications wrap under default unchecked arithmetic.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 2006265525;
            hashCode = (hashCode * -1521134295) + EqualityComparer<IMessageHeader>.Default.GetHashCode(this.Header);
            hashCode = (hashCode * -1521134295) + this.Length.GetHashCode();

            return hashCode;
        }
    }
}
