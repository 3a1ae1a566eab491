/*
 * Defines three message types that read and write the protobuf wire format: a vector of three
 * integers, a setup record of strings, byte strings and a flag, and a key made of an access type,
 * two 64-bit values, two 32-bit values and a day enum. Each type follows the same pattern: private
 * backing fields with proto3 defaults, a copy constructor used by Clone, and field-by-field Equals
 * and GetHashCode. Each also has matching write, size and merge methods. Writing starts at
 * WriteTo, which hands the message to the stream, which then calls back into InternalWriteTo;
 * parsing runs from MergeFrom(CodedInputStream) into InternalMergeFrom in the same way. Fields
 * left at their default are neither written nor counted in the size, and each type keeps any tags
 * it does not recognize in its unknown-field set so they survive a parse-and-write round trip.
 */
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace TalviRa.Protocol {

  public sealed class Vector3D : pb::IMessage<Vector3D>, pb::IBufferMessage {
      /// <summary>
      /// Holds fields read from the wire whose tags this type does not handle; it stays null until
      /// the first such field arrives, which is why each use either checks for null or passes it to
      /// UnknownFieldSet helpers that accept null.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Field numbers form the wire tags as number &lt;&lt; 3 | wire type, so field 1 sent as a
    /// varint is tag 8, as matched in InternalMergeFrom.
    /// </summary>
    public const int XFieldNumber = 1;
    private int x_;
    public const int YFieldNumber = 2;
    private int y_;
    public const int ZFieldNumber = 3;
    private int z_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<Vector3D> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the reflection descriptor at position 13 in the containing file descriptor's
      // message list, so this index must stay aligned with that list's order.
      get { return global::TalviRa.Protocol.MessagesReflection.Descriptor.MessageTypes[13]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public Vector3D() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public Vector3D(Vector3D other) : this() {
      // Integers are copied by value and the unknown fields are cloned, so the copy can be changed
      // without touching the source.
      x_ = other.x_;
      y_ = other.y_;
      z_ = other.z_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public Vector3D Clone() {
      return new Vector3D(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int X {
      get { return x_; }
      set {
        x_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Y {
      get { return y_; }
      set {
        y_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int Z {
      get { return z_; }
      set {
        z_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // The as cast yields null for an argument that is not a Vector3D, which the typed overload
      // then turns into false.
      return Equals(other as Vector3D);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(Vector3D other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (X != other.X) return false;
      if (Y != other.Y) return false;
      if (Z != other.Z) return false;
      // Unknown fields count toward equality, so two vectors with the same coordinates differ if
      // one of them carried an extra unrecognized field.
      return Equals(_unknownFields, other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each non-default field, so an all-default message hashes to 1;
      // equal values cancel, so X = 5, Y = 5, Z = 0 also hashes to 1.
      int hash = 1;
      if (X != 0) hash ^= X.GetHashCode();
      if (Y != 0) hash ^= Y.GetHashCode();
      if (Z != 0) hash ^= Z.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Renders the message as JSON text for logs and debugging, not for the wire.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into InternalWriteTo below through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // A zero coordinate is skipped entirely; a reader that sees no tag for it leaves the field
      // at 0 and so still ends up with the same value.
      if (X != 0) {
        // Tag 8 is field 1 with the varint wire type; tags 16 and 24 below are fields 2 and 3.
        output.WriteRawTag(8);
        output.WriteInt32(X);
      }
      if (Y != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(Y);
      }
      if (Z != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Z);
      }
      // Unknown fields are written after the known ones, so a parse-and-write round trip keeps
      // them.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo emits, because an enclosing message writes
      // this value as the length prefix.
      int size = 0;
      if (X != 0) {
        // One tag byte plus the varint length of the value: X = 300 gives 1 + 2 = 3 bytes, while a
        // negative X such as -1 is sign-extended to 64 bits and gives 1 + 10 = 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(X);
      }
      if (Y != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Y);
      }
      if (Z != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Z);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(Vector3D other) {
      // A null source is ignored rather than throwing.
      if (other == null) {
        return;
      }
      // Only non-zero values overwrite, so merging a source with X = 0 leaves this X unchanged; a
      // merge can set a field but never reset it to zero.
      if (other.X != 0) {
        X = other.X;
      }
      if (other.Y != 0) {
        Y = other.Y;
      }
      if (other.Z != 0) {
        Z = other.Z;
      }
      // Unknown fields from both sides are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of this message's data, which ends the loop; a field repeated
      // on the wire overwrites the earlier value, so the last occurrence wins.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any other tag, including a known field number sent with a different wire type, is
            // kept as an unknown field instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            X = input.ReadInt32();
            break;
          }
          case 16: {
            Y = input.ReadInt32();
            break;
          }
          case 24: {
            Z = input.ReadInt32();
            break;
          }
        }
      }
    }
    /// <summary>
    /// Declared after the members that read it, but as a static initializer it is set before Parser
    /// is first used.
    /// </summary>
    private static readonly pb::MessageParser<Vector3D> _parser = new pb::MessageParser<Vector3D>(() => new Vector3D());
  }

  /// <summary>
  /// Setup record of two strings, three byte strings and a boolean, using field numbers 1 to 4, 14
  /// and 15.
  /// </summary>
  public sealed class HomeKitSetupInfo : pb::IMessage<HomeKitSetupInfo>, pb::IBufferMessage {
      private pb::UnknownFieldSet _unknownFields;
    public const int SetupIdFieldNumber = 1;
    /// <summary>
    /// Text and byte fields start empty rather than null, and their setters reject null, so Length
    /// can be read anywhere without a null check.
    /// </summary>
    private string setupId_ = "";
    public const int SetupCodeFieldNumber = 2;
    private string setupCode_ = "";
    public const int UuidFieldNumber = 3;
    private pb::ByteString uuid_ = pb::ByteString.Empty;
    public const int TokenFieldNumber = 4;
    private pb::ByteString token_ = pb::ByteString.Empty;
    /// <summary>
    /// Field numbers up to 15 encode in a single tag byte, which is why CalculateSize adds 1 for
    /// every field, including 14 and 15.
    /// </summary>
    public const int BleMacFieldNumber = 14;
    private pb::ByteString bleMac_ = pb::ByteString.Empty;
    public const int IsProvisionedFieldNumber = 15;
    private bool isProvisioned_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<HomeKitSetupInfo> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      // Same descriptor lookup as the other types, here at position 14.
      get { return global::TalviRa.Protocol.MessagesReflection.Descriptor.MessageTypes[14]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public HomeKitSetupInfo() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public HomeKitSetupInfo(HomeKitSetupInfo other) : this() {
      setupId_ = other.setupId_;
      setupCode_ = other.setupCode_;
      // ByteString is immutable, so sharing one instance between copies cannot let one copy change
      // the other's bytes.
      uuid_ = other.uuid_;
      token_ = other.token_;
      bleMac_ = other.bleMac_;
      isProvisioned_ = other.isProvisioned_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public HomeKitSetupInfo Clone() {
      return new HomeKitSetupInfo(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string SetupId {
      get { return setupId_; }
      set {
        // CheckNotNull throws ArgumentNullException for null and otherwise returns the value
        // unchanged.
        setupId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public string SetupCode {
      get { return setupCode_; }
      set {
        setupCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pb::ByteString Uuid {
      get { return uuid_; }
      set {
        uuid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pb::ByteString Token {
      get { return token_; }
      set {
        token_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pb::ByteString BleMac {
      get { return bleMac_; }
      set {
        bleMac_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool IsProvisioned {
      get { return isProvisioned_; }
      set {
        isProvisioned_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as HomeKitSetupInfo);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(HomeKitSetupInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SetupId != other.SetupId) return false;
      if (SetupCode != other.SetupCode) return false;
      // ByteString's operators compare contents, not references, so two separately read byte
      // strings holding equal bytes compare equal.
      if (Uuid != other.Uuid) return false;
      if (Token != other.Token) return false;
      if (BleMac != other.BleMac) return false;
      if (IsProvisioned != other.IsProvisioned) return false;
      return Equals(_unknownFields, other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Empty strings, empty byte strings and a false flag count as defaults and are skipped,
      // matching what InternalWriteTo omits.
      if (SetupId.Length != 0) hash ^= SetupId.GetHashCode();
      if (SetupCode.Length != 0) hash ^= SetupCode.GetHashCode();
      if (Uuid.Length != 0) hash ^= Uuid.GetHashCode();
      if (Token.Length != 0) hash ^= Token.GetHashCode();
      if (BleMac.Length != 0) hash ^= BleMac.GetHashCode();
      if (IsProvisioned != false) hash ^= IsProvisioned.GetHashCode();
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
      if (SetupId.Length != 0) {
        // Tag 10 is field 1 with the length-delimited wire type (1 << 3 | 2); strings and bytes
        // both use this type, giving 18, 26 and 34 for fields 2 to 4.
        output.WriteRawTag(10);
        output.WriteString(SetupId);
      }
      if (SetupCode.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(SetupCode);
      }
      if (Uuid.Length != 0) {
        output.WriteRawTag(26);
        output.WriteBytes(Uuid);
      }
      if (Token.Length != 0) {
        output.WriteRawTag(34);
        output.WriteBytes(Token);
      }
      if (BleMac.Length != 0) {
        // 114 is 14 << 3 | 2 for the bytes in field 14; the 120 below is 15 << 3 | 0 for field 15
        // as a varint.
        output.WriteRawTag(114);
        output.WriteBytes(BleMac);
      }
      // Only true is written, because false is the default and produces no bytes.
      if (IsProvisioned != false) {
        output.WriteRawTag(120);
        output.WriteBool(IsProvisioned);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (SetupId.Length != 0) {
        // ComputeStringSize counts the UTF-8 byte length plus its varint length prefix, so a
        // five-character ASCII string costs 1 + 1 + 5 = 7 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SetupId);
      }
      if (SetupCode.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SetupCode);
      }
      if (Uuid.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Uuid);
      }
      if (Token.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Token);
      }
      if (BleMac.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(BleMac);
      }
      if (IsProvisioned != false) {
        // One tag byte plus one byte for the encoded true.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(HomeKitSetupInfo other) {
      if (other == null) {
        return;
      }
      // An empty source value never clears a value already set here; likewise a false source never
      // clears true.
      if (other.SetupId.Length != 0) {
        SetupId = other.SetupId;
      }
      if (other.SetupCode.Length != 0) {
        SetupCode = other.SetupCode;
      }
      if (other.Uuid.Length != 0) {
        Uuid = other.Uuid;
      }
      if (other.Token.Length != 0) {
        Token = other.Token;
      }
      if (other.BleMac.Length != 0) {
        BleMac = other.BleMac;
      }
      if (other.IsProvisioned != false) {
        IsProvisioned = other.IsProvisioned;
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
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            SetupId = input.ReadString();
            break;
          }
          case 18: {
            SetupCode = input.ReadString();
            break;
          }
          case 26: {
            Uuid = input.ReadBytes();
            break;
          }
          case 34: {
            Token = input.ReadBytes();
            break;
          }
          // Only tags 114 and 120 handle fields 14 and 15; fields 5 through 13 have no case, so
          // any such data lands in the unknown fields.
          case 114: {
            BleMac = input.ReadBytes();
            break;
          }
          case 120: {
            IsProvisioned = input.ReadBool();
            break;
          }
        }
      }
    }
    /// <summary>
    /// Parser factory producing an empty HomeKitSetupInfo for each parse.
    /// </summary>
    private static readonly pb::MessageParser<HomeKitSetupInfo> _parser = new pb::MessageParser<HomeKitSetupInfo>(() => new HomeKitSetupInfo());
  }

  /// <summary>
  /// Key record of an access type, two 64-bit unsigned values, two 32-bit unsigned values and a day
  /// enum, numbered 1 to 6.
  /// </summary>
  public sealed class AccessKey : pb::IMessage<AccessKey>, pb::IBufferMessage {
      private pb::UnknownFieldSet _unknownFields;
    public const int AccessTypeFieldNumber = 1;
    /// <summary>
    /// The enum fields start at UnknownAccessType and NoDays, which this type treats as unset:
    /// these values are never written, hashed or merged.
    /// </summary>
    private global::TalviRa.Enums.AccessKeyType accessType_ = global::TalviRa.Enums.AccessKeyType.UnknownAccessType;
    public const int ActiveFromFieldNumber = 2;
    /// <summary>
    /// Unsigned 64-bit values are written as varints of 1 to 10 bytes; a value below 128 costs 1 +
    /// 1 bytes with its tag.
    /// </summary>
    private ulong activeFrom_;
    public const int ActiveToFieldNumber = 3;
    private ulong activeTo_;
    public const int StartFieldNumber = 4;
    private uint start_;
    public const int DurationFieldNumber = 5;
    private uint duration_;
    public const int DaysFieldNumber = 6;
    private global::TalviRa.Enums.Days days_ = global::TalviRa.Enums.Days.NoDays;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<AccessKey> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::TalviRa.Protocol.MessagesReflection.Descriptor.MessageTypes[15]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public AccessKey() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public AccessKey(AccessKey other) : this() {
      // All six fields are value types, so apart from the cloned unknown fields the copy shares
      // nothing with the source.
      accessType_ = other.accessType_;
      activeFrom_ = other.activeFrom_;
      activeTo_ = other.activeTo_;
      start_ = other.start_;
      duration_ = other.duration_;
      days_ = other.days_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public AccessKey Clone() {
      return new AccessKey(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::TalviRa.Enums.AccessKeyType AccessType {
      get { return accessType_; }
      set {
        accessType_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ulong ActiveFrom {
      get { return activeFrom_; }
      set {
        activeFrom_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ulong ActiveTo {
      get { return activeTo_; }
      set {
        activeTo_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Start {
      get { return start_; }
      set {
        start_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public uint Duration {
      get { return duration_; }
      set {
        duration_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::TalviRa.Enums.Days Days {
      get { return days_; }
      set {
        days_ = value;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as AccessKey);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(AccessKey other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (AccessType != other.AccessType) return false;
      if (ActiveFrom != other.ActiveFrom) return false;
      if (ActiveTo != other.ActiveTo) return false;
      if (Start != other.Start) return false;
      if (Duration != other.Duration) return false;
      if (Days != other.Days) return false;
      return Equals(_unknownFields, other._unknownFields);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Default enum members and zero numbers are skipped, matching the fields that
      // InternalWriteTo omits.
      if (AccessType != global::TalviRa.Enums.AccessKeyType.UnknownAccessType) hash ^= AccessType.GetHashCode();
      if (ActiveFrom != 0UL) hash ^= ActiveFrom.GetHashCode();
      if (ActiveTo != 0UL) hash ^= ActiveTo.GetHashCode();
      if (Start != 0) hash ^= Start.GetHashCode();
      if (Duration != 0) hash ^= Duration.GetHashCode();
      if (Days != global::TalviRa.Enums.Days.NoDays) hash ^= Days.GetHashCode();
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
      if (AccessType != global::TalviRa.Enums.AccessKeyType.UnknownAccessType) {
        output.WriteRawTag(8);
        // Enums are written as their int value, so a number with no named member still round-trips
        // unchanged.
        output.WriteEnum((int) AccessType);
      }
      if (ActiveFrom != 0UL) {
        output.WriteRawTag(16);
        output.WriteUInt64(ActiveFrom);
      }
      if (ActiveTo != 0UL) {
        output.WriteRawTag(24);
        output.WriteUInt64(ActiveTo);
      }
      if (Start != 0) {
        output.WriteRawTag(32);
        // Start uses tag 32, which is field 4 as a varint; Duration and Days follow with 40 and
        // 48.
        output.WriteUInt32(Start);
      }
      if (Duration != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(Duration);
      }
      if (Days != global::TalviRa.Enums.Days.NoDays) {
        output.WriteRawTag(48);
        output.WriteEnum((int) Days);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (AccessType != global::TalviRa.Enums.AccessKeyType.UnknownAccessType) {
        // ComputeEnumSize sizes the int value as a varint, the same as an int32 field.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AccessType);
      }
      if (ActiveFrom != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(ActiveFrom);
      }
      if (ActiveTo != 0UL) {
        size += 1 + pb::CodedOutputStream.ComputeUInt64Size(ActiveTo);
      }
      if (Start != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Start);
      }
      if (Duration != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Duration);
      }
      if (Days != global::TalviRa.Enums.Days.NoDays) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Days);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(AccessKey other) {
      if (other == null) {
        return;
      }
      // A merge cannot set AccessType back to UnknownAccessType or Days back to NoDays, because
      // default values in the source are skipped.
      if (other.AccessType != global::TalviRa.Enums.AccessKeyType.UnknownAccessType) {
        AccessType = other.AccessType;
      }
      if (other.ActiveFrom != 0UL) {
        ActiveFrom = other.ActiveFrom;
      }
      if (other.ActiveTo != 0UL) {
        ActiveTo = other.ActiveTo;
      }
      if (other.Start != 0) {
        Start = other.Start;
      }
      if (other.Duration != 0) {
        Duration = other.Duration;
      }
      if (other.Days != global::TalviRa.Enums.Days.NoDays) {
        Days = other.Days;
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
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The cast keeps whatever integer arrived even when the enum has no member for it, so
            // unrecognized values are preserved rather than mapped to the default.
            AccessType = (global::TalviRa.Enums.AccessKeyType) input.ReadEnum();
            break;
          }
          case 16: {
            ActiveFrom = input.ReadUInt64();
            break;
          }
          case 24: {
            ActiveTo = input.ReadUInt64();
            break;
          }
          case 32: {
            Start = input.ReadUInt32();
            break;
          }
          case 40: {
            Duration = input.ReadUInt32();
            break;
          }
          case 48: {
            Days = (global::TalviRa.Enums.Days) input.ReadEnum();
            break;
          }
        }
      }
    }
    /// <summary>
    /// Parser factory producing an empty AccessKey for each parse.
    /// </summary>
    private static readonly pb::MessageParser<AccessKey> _parser = new pb::MessageParser<AccessKey>(() => new AccessKey());
  }

}
#endregion Designer generated code
