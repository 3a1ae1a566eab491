/*
 * Defines the Envelope Protobuf message, which carries a telegram payload with its MAC, nonce,
 * encryption flag, algorithm and public key id, plus its reflection holder. EnvelopeReflection
 * decodes the embedded descriptor once, and Envelope.Descriptor reads the message entry from it.
 * Writing goes through WriteTo into InternalWriteTo, which emits only fields that differ from
 * their proto3 defaults; CalculateSize applies the same skip rules, so the two must change
 * together. Reading goes through MergeFrom(CodedInputStream) into InternalMergeFrom, which
 * dispatches on wire tags and keeps unrecognised ones in _unknownFields so they are written back
 * out unchanged.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace TalviRa.Protocol
{

    /// <summary>Holder for reflection information generated from envelope.proto</summary>
    public static class EnvelopeReflection {

        #region Descriptor
        /// <summary>File descriptor for envelope.proto</summary>
        public static pbr::FileDescriptor Descriptor {
            get { return descriptor; }
        }
        private static pbr::FileDescriptor descriptor;

        static EnvelopeReflection() {
            byte[] descriptorData = global::System.Convert.FromBase64String(
                string.Concat(
                    "Cg5lbnZlbG9wZS5wcm90bxIUZnJpZGF5X2hvbWUucHJvdG9jb2wi8AEKCEVu",
                    "dmVsb3BlEhUKDXB1YmxpY19rZXlfaWQYAiABKA0SFAoMaXNfZW5jcnlwdGVk",
                    "GAMgASgIEkwKEGNyeXB0b19hbGdvcml0aG0YBCABKA4yMi5mcmlkYXlfaG9t",
                    "ZS5wcm90b2NvbC5FbnZlbG9wZS5FbmNyeXB0aW9uQWxnb3JpdGhtEhAKCHRl",
                    "bGVncmFtGAggASgMEgsKA21hYxgJIAEoDBINCgVub25jZRgKIAEoDCI7ChNF",
                    "bmNyeXB0aW9uQWxnb3JpdGhtEiQKIENVUlZFMjU1MTlfQ2hhQ2hhMjBQb2x5",
                    "MTMwNV9JRVRGEABiBnByb3RvMw=="));
            // The property names are listed in field-number order and must match the descriptor's
            // fields by position. The nested enum is registered so reflection can resolve the
            // crypto_algorithm field, and Parser lets reflection-based code build Envelope
            // instances.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { },
                new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::TalviRa.Protocol.Envelope), global::TalviRa.Protocol.Envelope.Parser, new[]{ "PublicKeyId", "IsEncrypted", "CryptoAlgorithm", "Telegram", "Mac", "Nonce" }, null, new[]{ typeof(global::TalviRa.Protocol.Envelope.Types.EncryptionAlgorithm) }, null, null)
                }));
        }
        #endregion

    }
    #region Messages
    /// <summary>
    /// In proto3 a field holding its default value (0, false, the zero enum value or empty bytes)
    /// cannot be told apart from an unset field, and it is left off the wire.
    /// </summary>
    public sealed class Envelope : pb::IMessage<Envelope>, pb::IBufferMessage {
        /// <summary>
        /// The factory returns a fresh, all-default Envelope for each parse, and InternalMergeFrom
        /// then fills it in.
        /// </summary>
        private static readonly pb::MessageParser<Envelope> _parser = new pb::MessageParser<Envelope>(() => new Envelope());
        /// <summary>
        /// Stays null until a tag without a matching case is read or merged in. Keeping those
        /// fields lets a re-serialized message retain data from newer schema versions.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pb::MessageParser<Envelope> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static pbr::MessageDescriptor Descriptor {
            // Index 0 selects the first message type declared in envelope.proto, which is this
            // one.
            get { return global::TalviRa.Protocol.EnvelopeReflection.Descriptor.MessageTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Envelope() {
        }

        /// <summary>
        /// ByteString values are immutable, so sharing them between the copy and the original is
        /// harmless. The unknown-field set is cloned so later merges into one copy do not show up
        /// in the other.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Envelope(Envelope other) : this() {
            publicKeyId_ = other.publicKeyId_;
            isEncrypted_ = other.isEncrypted_;
            cryptoAlgorithm_ = other.cryptoAlgorithm_;
            telegram_ = other.telegram_;
            mac_ = other.mac_;
            nonce_ = other.nonce_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public Envelope Clone() {
            return new Envelope(this);
        }

        /// <summary>Field number for the "public_key_id" field.</summary>
        public const int PublicKeyIdFieldNumber = 2;
        private uint publicKeyId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public uint PublicKeyId {
            get { return publicKeyId_; }
            set {
                publicKeyId_ = value;
            }
        }

        /// <summary>Field number for the "is_encrypted" field.</summary>
        public const int IsEncryptedFieldNumber = 3;
        private bool isEncrypted_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IsEncrypted {
            get { return isEncrypted_; }
            set {
                isEncrypted_ = value;
            }
        }

        /// <summary>Field number for the "crypto_algorithm" field.</summary>
        public const int CryptoAlgorithmFieldNumber = 4;
        /// <summary>
        /// The default is the zero value of the enum, so an envelope using this algorithm sends no
        /// field 4, and a parser that finds no field 4 falls back to this same value.
        /// </summary>
        private global::TalviRa.Protocol.Envelope.Types.EncryptionAlgorithm cryptoAlgorithm_ = global::TalviRa.Protocol.Envelope.Types.EncryptionAlgorithm.Curve25519ChaCha20Poly1305Ietf;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::TalviRa.Protocol.Envelope.Types.EncryptionAlgorithm CryptoAlgorithm {
            get { return cryptoAlgorithm_; }
            set {
                cryptoAlgorithm_ = value;
            }
        }

        /// <summary>Field number for the "telegram" field.</summary>
        public const int TelegramFieldNumber = 8;
        private pb::ByteString telegram_ = pb::ByteString.Empty;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pb::ByteString Telegram {
            get { return telegram_; }
            set {
                // A null value throws ArgumentNullException. Assign ByteString.Empty to mean "no
                // bytes"; an empty value is then skipped during serialization.
                telegram_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "mac" field.</summary>
        public const int MacFieldNumber = 9;
        private pb::ByteString mac_ = pb::ByteString.Empty;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pb::ByteString Mac {
            get { return mac_; }
            set {
                mac_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "nonce" field.</summary>
        public const int NonceFieldNumber = 10;
        private pb::ByteString nonce_ = pb::ByteString.Empty;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public pb::ByteString Nonce {
            get { return nonce_; }
            set {
                nonce_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object other) {
            return Equals(other as Envelope);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Equals(Envelope other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (PublicKeyId != other.PublicKeyId) return false;
            if (IsEncrypted != other.IsEncrypted) return false;
            if (CryptoAlgorithm != other.CryptoAlgorithm) return false;
            // ByteString overloads the inequality operator to compare contents, so two distinct
            // instances holding the same bytes count as equal.
            if (Telegram != other.Telegram) return false;
            if (Mac != other.Mac) return false;
            if (Nonce != other.Nonce) return false;
            // The static object.Equals treats two null sets as equal, which covers messages that
            // never saw an unknown field.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            // Fields at their default value are left out of the hash, in the same way they are
            // left out of serialization, and every field that adds to the hash is also compared in
            // Equals.
            int hash = 1;
            if (PublicKeyId != 0) hash ^= PublicKeyId.GetHashCode();
            if (IsEncrypted != false) hash ^= IsEncrypted.GetHashCode();
            if (CryptoAlgorithm != global::TalviRa.Protocol.Envelope.Types.EncryptionAlgorithm.Curve25519ChaCha20Poly1305Ietf) hash ^= CryptoAlgorithm.GetHashCode();
            if (Telegram.Length != 0) hash ^= Telegram.GetHashCode();
            if (Mac.Length != 0) hash ^= Mac.GetHashCode();
            if (Nonce.Length != 0) hash ^= Nonce.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            if (PublicKeyId != 0) {
                // Each raw tag is the field number shifted left by three, ORed with the wire type.
                // For example, field 2 as a varint gives 2<<3|0 = 16, and field 8 as
                // length-delimited bytes gives 8<<3|2 = 66; fields 3, 4, 9 and 10 give 24, 32, 74
                // and 82 in the same way.
                output.WriteRawTag(16);
                output.WriteUInt32(PublicKeyId);
            }
            if (IsEncrypted != false) {
                output.WriteRawTag(24);
                output.WriteBool(IsEncrypted);
            }
            if (CryptoAlgorithm != global::TalviRa.Protocol.Envelope.Types.EncryptionAlgorithm.Curve25519ChaCha20Poly1305Ietf) {
                output.WriteRawTag(32);
                output.WriteEnum((int) CryptoAlgorithm);
            }
            if (Telegram.Length != 0) {
                output.WriteRawTag(66);
                output.WriteBytes(Telegram);
            }
            if (Mac.Length != 0) {
                output.WriteRawTag(74);
                output.WriteBytes(Mac);
            }
            if (Nonce.Length != 0) {
                output.WriteRawTag(82);
                output.WriteBytes(Nonce);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int CalculateSize() {
            int size = 0;
            if (PublicKeyId != 0) {
                // The leading 1 is the tag byte; every field number here is below 16, so each tag
                // fits in one byte.
                size += 1 + pb::CodedOutputStream.ComputeUInt32Size(PublicKeyId);
            }
            if (IsEncrypted != false) {
                // One byte for the tag and one for the bool, which is encoded as the varint 1.
                size += 1 + 1;
            }
            if (CryptoAlgorithm != global::TalviRa.Protocol.Envelope.Types.EncryptionAlgorithm.Curve25519ChaCha20Poly1305Ietf) {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) CryptoAlgorithm);
            }
            if (Telegram.Length != 0) {
                // ComputeBytesSize adds the length prefix to the payload. For a 3-byte telegram
                // that gives 1 tag + 1 length + 3 data = 5 bytes.
                size += 1 + pb::CodedOutputStream.ComputeBytesSize(Telegram);
            }
            if (Mac.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeBytesSize(Mac);
            }
            if (Nonce.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeBytesSize(Nonce);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(Envelope other) {
            // Merging from null leaves this message unchanged.
            if (other == null) {
                return;
            }
            // Only non-default values are copied over. A merge therefore cannot reset a field to
            // its default: if other.IsEncrypted is false, a true value here stays true.
            if (other.PublicKeyId != 0) {
                PublicKeyId = other.PublicKeyId;
            }
            if (other.IsEncrypted != false) {
                IsEncrypted = other.IsEncrypted;
            }
            if (other.CryptoAlgorithm != global::TalviRa.Protocol.Envelope.Types.EncryptionAlgorithm.Curve25519ChaCha20Poly1305Ietf) {
                CryptoAlgorithm = other.CryptoAlgorithm;
            }
            if (other.Telegram.Length != 0) {
                Telegram = other.Telegram;
            }
            if (other.Mac.Length != 0) {
                Mac = other.Mac;
            }
            if (other.Nonce.Length != 0) {
                Nonce = other.Nonce;
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void MergeFrom(pb::CodedInputStream input) {
            input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            switch(tag) {
                default:
                    // Besides unknown field numbers, this branch also catches a known number sent
                    // with a different wire type. Field 2 sent as length-delimited arrives as tag
                    // 18 rather than 16 and is stored as unknown.
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 16: {
                    // When a field appears more than once in the input, each read overwrites the
                    // last, so the final occurrence wins.
                    PublicKeyId = input.ReadUInt32();
                    break;
                }
                case 24: {
                    IsEncrypted = input.ReadBool();
                    break;
                }
                case 32: {
                    // The number is cast without a range check, so an algorithm value this enum
                    // does not name is kept as its raw integer.
                    CryptoAlgorithm = (global::TalviRa.Protocol.Envelope.Types.EncryptionAlgorithm) input.ReadEnum();
                    break;
                }
                case 66: {
                    Telegram = input.ReadBytes();
                    break;
                }
                case 74: {
                    Mac = input.ReadBytes();
                    break;
                }
                case 82: {
                    Nonce = input.ReadBytes();
                    break;
                }
            }
        }

        #region Nested types
        /// <summary>Container for nested types declared in the Envelope message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static class Types {
            /// <summary>
            /// Only the zero value is defined, so a value received in field 4 is either this one or
            /// an unnamed number.
            /// </summary>
            public enum EncryptionAlgorithm {
                [pbr::OriginalName("CURVE25519_ChaCha20Poly1305_IETF")] Curve25519ChaCha20Poly1305Ietf = 0,
            }
        }
        #endregion

    }
    #endregion
}
#endregion Designer generated code
