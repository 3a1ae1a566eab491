/*
 * Holds one protocol frame as a protobuf message with four fields: challenge, message id, message
 * type, and the inner message's encoded bytes. MessageSerializer builds it with ToTelegram and
 * reads it back through Parser before it dispatches on MessageType. A field left at its default
 * (zero, Unknown or empty bytes) is skipped on write. So InternalWriteTo, CalculateSize, MergeFrom
 * and GetHashCode all test the same default conditions and must change together. Tags the reader
 * does not know are kept in _unknownFields and written back out, so a round trip keeps them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace TalviRa.Protocol
{

    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class Telegram : pb::IMessage<Telegram>, pb::IBufferMessage
    {
        /// <summary>
        /// One parser is shared by all, and its factory gives each parse a fresh empty Telegram, so
        /// parsed instances never share state.
        /// </summary>
        private static readonly pb::MessageParser<Telegram> _parser = new pb::MessageParser<Telegram>(() => new Telegram());
        /// <summary>
        /// This stays null until an unknown tag is read or merged, and every method checks for null
        /// before using it.
        /// </summary>
        private pb::UnknownFieldSet? _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<Telegram> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor 
        {
            get
            {
                // Index 0 is the first message type declared in TelegramReflection's descriptor.
                return TelegramReflection.Descriptor.MessageTypes[0];
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor 
        {
            get
            {
                return Descriptor;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public Telegram() 
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public Telegram(Telegram other) : this()
        {
            challenge_ = other.challenge_;
            messageId_ = other.messageId_;
            messageType_ = other.messageType_;
            message_ = other.message_;
            // The four fields are copied and the unknown-field set is cloned, so later merges into
            // the copy leave the source's set as it was.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public Telegram Clone()
        {
            return new Telegram(this);
        }

        /// <summary>Field number for the "challenge" field.</summary>
        public const int ChallengeFieldNumber = 1;
        private ulong challenge_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public ulong Challenge
        {
            get { return challenge_; }
            set
            {
                challenge_ = value;
            }
        }

        /// <summary>Field number for the "message_id" field.</summary>
        public const int MessageIdFieldNumber = 2;
        private ulong messageId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public ulong MessageId
        {
            get { return messageId_; }
            set
            {
                messageId_ = value;
            }
        }

        /// <summary>Field number for the "message_type" field.</summary>
        public const int MessageTypeFieldNumber = 8;
        /// <summary>
        /// The default is Unknown; a telegram with this value is written without field 8.
        /// </summary>
        private MessageType messageType_ = MessageType.Unknown;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public MessageType MessageType
        {
            get { return messageType_; }
            set
            {
                messageType_ = value;
            }
        }

        /// <summary>Field number for the "message" field.</summary>
        public const int MessageFieldNumber = 9;
        private pb::ByteString message_ = pb::ByteString.Empty;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public pb::ByteString Message
        {
            get { return message_; }
            set
            {
                // Message is never null: the setter rejects null, and the default is the empty
                // ByteString, which the writer leaves out.
                message_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object? other) 
        {
            return Equals(other as Telegram);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(Telegram? other) 
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Challenge != other.Challenge) return false;
            if (MessageId != other.MessageId) return false;
            if (MessageType != other.MessageType) return false;
            // ByteString equality compares content, so two telegrams with equal bytes are equal
            // even when the buffers are different objects.
            if (Message != other.Message) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() 
        {
            // The hash starts at 1 and XORs in only the non-default fields, which match the fields
            // Equals compares, so equal telegrams give equal hashes.
            int hash = 1;
            if (Challenge != 0UL) hash ^= Challenge.GetHashCode();
            if (MessageId != 0UL) hash ^= MessageId.GetHashCode();
            if (MessageType != MessageType.Unknown) hash ^= MessageType.GetHashCode();
            if (Message.Length != 0) hash ^= Message.GetHashCode();
            if (_unknownFields is not null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Each tag is the field number shifted left three bits, plus the wire type: 8 is field
            // 1 as a varint and 16 is field 2 as a varint.
            if (Challenge != 0UL)
            {
                output.WriteRawTag(8);
                output.WriteUInt64(Challenge);
            }
            if (MessageId != 0UL)
            {
                output.WriteRawTag(16);
                output.WriteUInt64(MessageId);
            }
            if (MessageType != MessageType.Unknown)
            {
                // 64 = 8 << 3 | 0, which is field 8 as a varint enum.
                output.WriteRawTag(64);
                output.WriteEnum((int) MessageType);
            }
            if (Message.Length != 0)
            {
                // 74 = 9 << 3 | 2, which is field 9 as length-delimited data, written as a length
                // prefix followed by the bytes.
                output.WriteRawTag(74);
                output.WriteBytes(Message);
            }
            if (_unknownFields is not null)
            {
                // Unknown fields are written last, after all the known fields.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (Challenge != 0UL)
            {
                // Each field costs one tag byte, because every field number here is below 16, plus
                // its varint or its length-prefixed body; for example, Challenge = 300 adds 1 + 2
                // = 3 bytes.
                size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Challenge);
            }
            if (MessageId != 0UL)
            {
                size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MessageId);
            }
            if (MessageType != MessageType.Unknown)
            {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MessageType);
            }
            if (Message.Length != 0)
            {
                size += 1 + pb::CodedOutputStream.ComputeBytesSize(Message);
            }
            if (_unknownFields is not null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(Telegram? other)
        {
            if (other is null)
            {
                return;
            }
            // Only non-default values overwrite, so merging a telegram whose Challenge is 0 keeps
            // this one's Challenge; merging can never reset a field to its default.
            if (other.Challenge != 0UL)
            {
                Challenge = other.Challenge;
            }
            if (other.MessageId != 0UL)
            {
                MessageId = other.MessageId;
            }
            if (other.MessageType != MessageType.Unknown)
            {
                MessageType = other.MessageType;
            }
            if (other.Message.Length != 0)
            {
                Message = other.Message;
            }
            // Unknown fields from both sides are combined rather than replaced.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
            switch(tag)
            {
                default:
                    // Unknown tags are stored, not dropped, and this includes a known field number
                    // sent with a different wire type; this way they survive a later write.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8: {
                    Challenge = input.ReadUInt64();
                    break;
                }
                case 16: {
                    MessageId = input.ReadUInt64();
                    break;
                }
                case 64: {
                    // The number is cast with no range check, so a value that MessageType does not
                    // name is kept as that raw int.
                    MessageType = (global::TalviRa.Protocol.MessageType) input.ReadEnum();
                    break;
                }
                case 74: {
                    // If field 9 appears more than once, each read replaces the bytes before it,
                    // so the last one wins.
                    Message = input.ReadBytes();
                    break;
                }
            }
            }
        }
    }
}
#endregion Designer generated code
