/*
 * Defines protocol buffer message types built on Google.Protobuf for lock diagnostics and for lock
 * move profiles. LockDebugInfo carries scalar readings plus an optional Vector3D, and MoveProfile
 * holds up to three optional MoveInstruction submessages, each with a move type and a hold delay.
 * Every type follows the same cycle. InternalMergeFrom reads tags until it gets tag 0 and keeps
 * any unrecognised tag in _unknownFields. InternalWriteTo emits only non-default fields in
 * ascending field-number order, then the unknown fields. CalculateSize must match that write path
 * byte for byte, because buffers are sized from it before writing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TalviRa.Protocol {

  #region Messages
  /// <summary>
  //// Lock's debug info we get on the ping.
  /// </summary>
  public sealed class LockDebugInfo : pb::IMessage<LockDebugInfo>, pb::IBufferMessage {
    /// <summary>
    /// The factory gives the parser an empty instance, which Parser.ParseFrom then fills through
    /// MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<LockDebugInfo> _parser = new pb::MessageParser<LockDebugInfo>(() => new LockDebugInfo());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; keeping those bytes lets a
    /// parse-then-write round trip keep data this type does not declare.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<LockDebugInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 4 picks this type from the file descriptor's top-level message list, so it depends
      // on the order in which the schema declares its messages.
      get { return global::TalviRa.Protocol.MessagesLockReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public LockDebugInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public LockDebugInfo(LockDebugInfo other) : this() {
      bootCount_ = other.bootCount_;
      hall_ = other.hall_;
      angle_ = other.angle_;
      secureAngle_ = other.secureAngle_;
      unsecureAngle_ = other.unsecureAngle_;
      operations_ = other.operations_;
      accelerometer_ = other.accelerometer_ != null ? other.accelerometer_.Clone() : null;
      latchedAngle_ = other.latchedAngle_;
      wifiState_ = other.wifiState_;
      battery_ = other.battery_;
      isCharging_ = other.isCharging_;
      rf_ = other.rf_;
      rv_ = other.rv_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public LockDebugInfo Clone() {
      return new LockDebugInfo(this);
    }

    /// <summary>Field number for the "bootCount" field.</summary>
    public const int BootCountFieldNumber = 1;
    /// <summary>
    /// Field 1 is an int64 sent as a varint; a negative value costs ten bytes on the wire, since
    /// ComputeInt64Size sign-extends it.
    /// </summary>
    private long bootCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public long BootCount {
      get { return bootCount_; }
      set {
        bootCount_ = value;
      }
    }

    /// <summary>Field number for the "hall" field.</summary>
    public const int HallFieldNumber = 3;
    /// <summary>
    /// Field 3; no field 2 is declared here, so a field-2 tag in the input falls to the default
    /// branch of InternalMergeFrom and is kept as an unknown field.
    /// </summary>
    private int hall_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Hall {
      get { return hall_; }
      set {
        hall_ = value;
      }
    }

    /// <summary>Field number for the "angle" field.</summary>
    public const int AngleFieldNumber = 4;
    private int angle_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Angle {
      get { return angle_; }
      set {
        angle_ = value;
      }
    }

    /// <summary>Field number for the "secureAngle" field.</summary>
    public const int SecureAngleFieldNumber = 5;
    private int secureAngle_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int SecureAngle {
      get { return secureAngle_; }
      set {
        secureAngle_ = value;
      }
    }

    /// <summary>Field number for the "unsecureAngle" field.</summary>
    public const int UnsecureAngleFieldNumber = 6;
    private int unsecureAngle_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int UnsecureAngle {
      get { return unsecureAngle_; }
      set {
        unsecureAngle_ = value;
      }
    }

    /// <summary>Field number for the "operations" field.</summary>
    public const int OperationsFieldNumber = 7;
    private uint operations_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Operations {
      get { return operations_; }
      set {
        operations_ = value;
      }
    }

    /// <summary>Field number for the "accelerometer" field.</summary>
    public const int AccelerometerFieldNumber = 8;
    /// <summary>
    /// Null means the field is absent and is then skipped by writing, sizing, hashing and merging;
    /// the setter stores the given reference without copying, so caller and message share that
    /// Vector3D.
    /// </summary>
    private global::TalviRa.Protocol.Vector3D accelerometer_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::TalviRa.Protocol.Vector3D Accelerometer {
      get { return accelerometer_; }
      set {
        accelerometer_ = value;
      }
    }

    /// <summary>Field number for the "latchedAngle" field.</summary>
    public const int LatchedAngleFieldNumber = 9;
    private int latchedAngle_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int LatchedAngle {
      get { return latchedAngle_; }
      set {
        latchedAngle_ = value;
      }
    }

    /// <summary>Field number for the "wifiState" field.</summary>
    public const int WifiStateFieldNumber = 13;
    /// <summary>
    /// Starts at Off, and the write, size, hash and merge paths all treat Off as unset, so an Off
    /// value is never put on the wire.
    /// </summary>
    private global::TalviRa.Protocol.WiFiState wifiState_ = global::TalviRa.Protocol.WiFiState.Off;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::TalviRa.Protocol.WiFiState WifiState {
      get { return wifiState_; }
      set {
        wifiState_ = value;
      }
    }

    /// <summary>Field number for the "battery" field.</summary>
    public const int BatteryFieldNumber = 14;
    private uint battery_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Battery {
      get { return battery_; }
      set {
        battery_ = value;
      }
    }

    /// <summary>Field number for the "isCharging" field.</summary>
    public const int IsChargingFieldNumber = 15;
    private bool isCharging_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsCharging {
      get { return isCharging_; }
      set {
        isCharging_ = value;
      }
    }

    /// <summary>Field number for the "rf" field.</summary>
    public const int RfFieldNumber = 16;
    /// <summary>
    /// Field number 16 is above 15, so its tag needs two bytes on the wire, unlike the fields
    /// before it.
    /// </summary>
    private uint rf_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Rf {
      get { return rf_; }
      set {
        rf_ = value;
      }
    }

    /// <summary>Field number for the "rv" field.</summary>
    public const int RvFieldNumber = 17;
    private uint rv_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Rv {
      get { return rv_; }
      set {
        rv_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as LockDebugInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(LockDebugInfo other) {
      // A null argument, including a non-LockDebugInfo passed through the object overload, gives
      // false; the same reference gives true without comparing fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (BootCount != other.BootCount) return false;
      if (Hall != other.Hall) return false;
      if (Angle != other.Angle) return false;
      if (SecureAngle != other.SecureAngle) return false;
      if (UnsecureAngle != other.UnsecureAngle) return false;
      if (Operations != other.Operations) return false;
      // object.Equals treats two null Vector3D values as equal and one null as unequal, and
      // otherwise compares the submessages by value.
      if (!object.Equals(Accelerometer, other.Accelerometer)) return false;
      if (LatchedAngle != other.LatchedAngle) return false;
      if (WifiState != other.WifiState) return false;
      if (Battery != other.Battery) return false;
      if (IsCharging != other.IsCharging) return false;
      if (Rf != other.Rf) return false;
      if (Rv != other.Rv) return false;
      // Unknown fields take part, so two messages with identical declared fields but different
      // unrecognised data compare as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts from 1 and XORs in the hash of each non-default field, so default and unset values
      // add nothing, which agrees with Equals. XOR can cancel: Angle = 5 and SecureAngle = 5 with
      // all else default gives 1 ^ 5 ^ 5 = 1, so equal hashes do not imply equal messages.
      int hash = 1;
      if (BootCount != 0L) hash ^= BootCount.GetHashCode();
      if (Hall != 0) hash ^= Hall.GetHashCode();
      if (Angle != 0) hash ^= Angle.GetHashCode();
      if (SecureAngle != 0) hash ^= SecureAngle.GetHashCode();
      if (UnsecureAngle != 0) hash ^= UnsecureAngle.GetHashCode();
      if (Operations != 0) hash ^= Operations.GetHashCode();
      if (accelerometer_ != null) hash ^= Accelerometer.GetHashCode();
      if (LatchedAngle != 0) hash ^= LatchedAngle.GetHashCode();
      if (WifiState != global::TalviRa.Protocol.WiFiState.Off) hash ^= WifiState.GetHashCode();
      if (Battery != 0) hash ^= Battery.GetHashCode();
      if (IsCharging != false) hash ^= IsCharging.GetHashCode();
      if (Rf != 0) hash ^= Rf.GetHashCode();
      if (Rv != 0) hash ^= Rv.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces JSON meant for logs and debugging output, not for exchange with other systems.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage ends up in InternalWriteTo below. Library helpers such as ToByteArray size
      // their buffer with CalculateSize first, which is why the two must agree.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left three bits, OR-ed with the wire type. Here 8 =
      // (1 << 3) | 0 marks field 1 as a varint, and a field equal to its default is not written at
      // all.
      if (BootCount != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(BootCount);
      }
      if (Hall != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Hall);
      }
      if (Angle != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(Angle);
      }
      if (SecureAngle != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(SecureAngle);
      }
      if (UnsecureAngle != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(UnsecureAngle);
      }
      if (Operations != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(Operations);
      }
      if (accelerometer_ != null) {
        // 66 = (8 << 3) | 2, the length-delimited wire type; WriteMessage writes the Vector3D's
        // size as a varint prefix and then its body.
        output.WriteRawTag(66);
        output.WriteMessage(Accelerometer);
      }
      if (LatchedAngle != 0) {
        output.WriteRawTag(72);
        output.WriteInt32(LatchedAngle);
      }
      if (WifiState != global::TalviRa.Protocol.WiFiState.Off) {
        // 104 = (13 << 3) | 0; the enum goes out as its integer value, and fields 10 to 12 have no
        // entries in this type.
        output.WriteRawTag(104);
        output.WriteEnum((int) WifiState);
      }
      if (Battery != 0) {
        output.WriteRawTag(112);
        output.WriteUInt32(Battery);
      }
      if (IsCharging != false) {
        output.WriteRawTag(120);
        output.WriteBool(IsCharging);
      }
      if (Rf != 0) {
        // The tag for field 16 is 128, which as a varint takes two bytes, 0x80 then 0x01, hence
        // the two-byte WriteRawTag form.
        output.WriteRawTag(128, 1);
        output.WriteUInt32(Rf);
      }
      if (Rv != 0) {
        output.WriteRawTag(136, 1);
        output.WriteUInt32(Rv);
      }
      // Unknown fields are appended after all declared fields, so their content survives
      // re-serialisation but not their original position among the other fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Each branch must match the same condition in InternalWriteTo; a field counted here but not
      // written, or the reverse, gives a wrong buffer size when writing.
      int size = 0;
      if (BootCount != 0L) {
        // The 1 is the one-byte tag used by fields 1 to 15. For example, BootCount = 300 needs a
        // two-byte varint, so the field costs 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BootCount);
      }
      if (Hall != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Hall);
      }
      if (Angle != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Angle);
      }
      if (SecureAngle != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(SecureAngle);
      }
      if (UnsecureAngle != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(UnsecureAngle);
      }
      if (Operations != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Operations);
      }
      if (accelerometer_ != null) {
        // ComputeMessageSize counts the length prefix as well as the Vector3D body, so the 1 here
        // covers only the tag.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Accelerometer);
      }
      if (LatchedAngle != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(LatchedAngle);
      }
      if (WifiState != global::TalviRa.Protocol.WiFiState.Off) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) WifiState);
      }
      if (Battery != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Battery);
      }
      if (IsCharging != false) {
        // One tag byte plus one byte for the value true; false is never written.
        size += 1 + 1;
      }
      if (Rf != 0) {
        // A 2 for the two-byte tag; for example, Rf = 1 costs 2 + 1 = 3 bytes.
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Rf);
      }
      if (Rv != 0) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(Rv);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(LockDebugInfo other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-default values are copied, so a zero in other never clears a value here. If this
      // Angle is 90 and other's is 0, Angle stays 90; use Clone or a fresh instance when an exact
      // copy is needed.
      if (other.BootCount != 0L) {
        BootCount = other.BootCount;
      }
      if (other.Hall != 0) {
        Hall = other.Hall;
      }
      if (other.Angle != 0) {
        Angle = other.Angle;
      }
      if (other.SecureAngle != 0) {
        SecureAngle = other.SecureAngle;
      }
      if (other.UnsecureAngle != 0) {
        UnsecureAngle = other.UnsecureAngle;
      }
      if (other.Operations != 0) {
        Operations = other.Operations;
      }
      // The source Vector3D is merged field by field into this message's own instance, creating
      // one if absent, so other's submessage object is never shared with this message.
      if (other.accelerometer_ != null) {
        if (accelerometer_ == null) {
          Accelerometer = new global::TalviRa.Protocol.Vector3D();
        }
        Accelerometer.MergeFrom(other.Accelerometer);
      }
      if (other.LatchedAngle != 0) {
        LatchedAngle = other.LatchedAngle;
      }
      if (other.WifiState != global::TalviRa.Protocol.WiFiState.Off) {
        WifiState = other.WifiState;
      }
      if (other.Battery != 0) {
        Battery = other.Battery;
      }
      if (other.IsCharging != false) {
        IsCharging = other.IsCharging;
      }
      if (other.Rf != 0) {
        Rf = other.Rf;
      }
      if (other.Rv != 0) {
        Rv = other.Rv;
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the existing values without resetting them, so parsing into a reused instance
      // mixes old and new data; parse into a fresh instance for a clean result.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current message's length limit, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not matched below goes here, including a known field number sent with an
            // unexpected wire type. For example, field 1 as length-delimited is tag 10, not 8, so
            // it is kept as unknown rather than rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // When a scalar field appears more than once in the input, each later value overwrites
            // the earlier one, so the last occurrence wins.
            BootCount = input.ReadInt64();
            break;
          }
          case 24: {
            Hall = input.ReadInt32();
            break;
          }
          case 32: {
            Angle = input.ReadInt32();
            break;
          }
          case 40: {
            SecureAngle = input.ReadInt32();
            break;
          }
          case 48: {
            UnsecureAngle = input.ReadInt32();
            break;
          }
          case 56: {
            Operations = input.ReadUInt32();
            break;
          }
          case 66: {
            // Repeated occurrences of field 8 are merged into the same Vector3D instead of
            // replacing it.
            if (accelerometer_ == null) {
              Accelerometer = new global::TalviRa.Protocol.Vector3D();
            }
            input.ReadMessage(Accelerometer);
            break;
          }
          case 72: {
            LatchedAngle = input.ReadInt32();
            break;
          }
          case 104: {
            // ReadEnum returns an int, and the cast keeps values that WiFiState does not name as
            // plain numeric enum values rather than failing.
            WifiState = (global::TalviRa.Protocol.WiFiState) input.ReadEnum();
            break;
          }
          case 112: {
            Battery = input.ReadUInt32();
            break;
          }
          case 120: {
            IsCharging = input.ReadBool();
            break;
          }
          // The switch compares the whole decoded tag value, so the two-byte tag of field 16
          // arrives here as the single number 128.
          case 128: {
            Rf = input.ReadUInt32();
            break;
          }
          case 136: {
            Rv = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  //// Move profile, describing angles to move to on lock/unlock.
  /// </summary>
  public sealed class MoveProfile : pb::IMessage<MoveProfile>, pb::IBufferMessage {
    /// <summary>
    /// Shares the same read, write, size and merge cycle as LockDebugInfo, but every field is an
    /// optional MoveInstruction.
    /// </summary>
    private static readonly pb::MessageParser<MoveProfile> _parser = new pb::MessageParser<MoveProfile>(() => new MoveProfile());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<MoveProfile> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 5 is this type's position in the file descriptor's top-level message list.
      get { return global::TalviRa.Protocol.MessagesLockReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MoveProfile() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MoveProfile(MoveProfile other) : this() {
      // Each instruction present is cloned, so changing a copy's instructions does not affect the
      // source profile.
      secureInstruction_ = other.secureInstruction_ != null ? other.secureInstruction_.Clone() : null;
      unsecureInstruction_ = other.unsecureInstruction_ != null ? other.unsecureInstruction_.Clone() : null;
      latchInstruction_ = other.latchInstruction_ != null ? other.latchInstruction_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MoveProfile Clone() {
      return new MoveProfile(this);
    }

    /// <summary>Field number for the "secureInstruction" field.</summary>
    public const int SecureInstructionFieldNumber = 1;
    /// <summary>
    /// Null means no instruction for this case; like the other two instruction fields, the setter
    /// keeps the given reference without copying it.
    /// </summary>
    private global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction secureInstruction_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction SecureInstruction {
      get { return secureInstruction_; }
      set {
        secureInstruction_ = value;
      }
    }

    /// <summary>Field number for the "unsecureInstruction" field.</summary>
    public const int UnsecureInstructionFieldNumber = 2;
    private global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction unsecureInstruction_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction UnsecureInstruction {
      get { return unsecureInstruction_; }
      set {
        unsecureInstruction_ = value;
      }
    }

    /// <summary>Field number for the "latchInstruction" field.</summary>
    public const int LatchInstructionFieldNumber = 3;
    private global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction latchInstruction_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction LatchInstruction {
      get { return latchInstruction_; }
      set {
        latchInstruction_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as MoveProfile);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(MoveProfile other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Instructions are compared by value through MoveInstruction.Equals, and two nulls count as
      // equal.
      if (!object.Equals(SecureInstruction, other.SecureInstruction)) return false;
      if (!object.Equals(UnsecureInstruction, other.UnsecureInstruction)) return false;
      if (!object.Equals(LatchInstruction, other.LatchInstruction)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Only present instructions contribute to the hash, matching the null checks in Equals.
      if (secureInstruction_ != null) hash ^= SecureInstruction.GetHashCode();
      if (unsecureInstruction_ != null) hash ^= UnsecureInstruction.GetHashCode();
      if (latchInstruction_ != null) hash ^= LatchInstruction.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (secureInstruction_ != null) {
        // 10, 18 and 26 are fields 1, 2 and 3 with wire type 2, each written as a length-prefixed
        // MoveInstruction.
        output.WriteRawTag(10);
        output.WriteMessage(SecureInstruction);
      }
      if (unsecureInstruction_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(UnsecureInstruction);
      }
      if (latchInstruction_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(LatchInstruction);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (secureInstruction_ != null) {
        // The 1 is the tag byte; ComputeMessageSize adds the length prefix and the instruction's
        // own CalculateSize.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SecureInstruction);
      }
      if (unsecureInstruction_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnsecureInstruction);
      }
      if (latchInstruction_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LatchInstruction);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(MoveProfile other) {
      if (other == null) {
        return;
      }
      // A present source instruction is merged into this profile's own instance, created if
      // needed, so a default MoveType in the source does not reset the value here.
      if (other.secureInstruction_ != null) {
        if (secureInstruction_ == null) {
          SecureInstruction = new global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction();
        }
        SecureInstruction.MergeFrom(other.SecureInstruction);
      }
      if (other.unsecureInstruction_ != null) {
        if (unsecureInstruction_ == null) {
          UnsecureInstruction = new global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction();
        }
        UnsecureInstruction.MergeFrom(other.UnsecureInstruction);
      }
      if (other.latchInstruction_ != null) {
        if (latchInstruction_ == null) {
          LatchInstruction = new global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction();
        }
        LatchInstruction.MergeFrom(other.LatchInstruction);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Same tag loop as LockDebugInfo: it ends on tag 0, and unmatched tags are kept in
      // _unknownFields.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Repeated occurrences of field 1 merge into the same SecureInstruction instead of
            // replacing it.
            if (secureInstruction_ == null) {
              SecureInstruction = new global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction();
            }
            input.ReadMessage(SecureInstruction);
            break;
          }
          case 18: {
            if (unsecureInstruction_ == null) {
              UnsecureInstruction = new global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction();
            }
            input.ReadMessage(UnsecureInstruction);
            break;
          }
          case 26: {
            if (latchInstruction_ == null) {
              LatchInstruction = new global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction();
            }
            input.ReadMessage(LatchInstruction);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the MoveProfile message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      //// An individual move instruction
      /// </summary>
      public sealed class MoveInstruction : pb::IMessage<MoveInstruction>, pb::IBufferMessage {
        /// <summary>
        /// Holds a move type and a hold delay; it is used only as the value of MoveProfile's three
        /// instruction fields.
        /// </summary>
        private static readonly pb::MessageParser<MoveInstruction> _parser = new pb::MessageParser<MoveInstruction>(() => new MoveInstruction());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pb::MessageParser<MoveInstruction> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static pbr::MessageDescriptor Descriptor {
          // Taken from MoveProfile's descriptor rather than the file's, at index 0 of its nested
          // types, so it follows the nesting order in the schema.
          get { return global::TalviRa.Protocol.MoveProfile.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public MoveInstruction() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public MoveInstruction(MoveInstruction other) : this() {
          // Both fields are value types and are copied directly; only the unknown fields need
          // cloning.
          moveType_ = other.moveType_;
          holdDelayMs_ = other.holdDelayMs_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public MoveInstruction Clone() {
          return new MoveInstruction(this);
        }

        /// <summary>Field number for the "moveType" field.</summary>
        public const int MoveTypeFieldNumber = 1;
        /// <summary>
        /// Starts at AnglePosition (0), which every path here treats as unset.
        /// </summary>
        private global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction.Types.MoveType moveType_ = global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction.Types.MoveType.AnglePosition;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction.Types.MoveType MoveType {
          get { return moveType_; }
          set {
            moveType_ = value;
          }
        }

        /// <summary>Field number for the "holdDelayMs" field.</summary>
        public const int HoldDelayMsFieldNumber = 2;
        /// <summary>
        /// Field 2 is an unsigned varint; 0 is treated as unset and omitted from the wire.
        /// </summary>
        private uint holdDelayMs_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public uint HoldDelayMs {
          get { return holdDelayMs_; }
          set {
            holdDelayMs_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override bool Equals(object other) {
          return Equals(other as MoveInstruction);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool Equals(MoveInstruction other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (MoveType != other.MoveType) return false;
          if (HoldDelayMs != other.HoldDelayMs) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override int GetHashCode() {
          int hash = 1;
          // Default values add nothing to the hash, so a new instance hashes to 1 when it has no
          // unknown fields.
          if (MoveType != global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction.Types.MoveType.AnglePosition) hash ^= MoveType.GetHashCode();
          if (HoldDelayMs != 0) hash ^= HoldDelayMs.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // AnglePosition is never written; a reader that finds field 1 absent keeps its own
          // initial AnglePosition, so the value still survives a round trip.
          if (MoveType != global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction.Types.MoveType.AnglePosition) {
            output.WriteRawTag(8);
            output.WriteEnum((int) MoveType);
          }
          if (HoldDelayMs != 0) {
            // 16 = (2 << 3) | 0, field 2 as a varint.
            output.WriteRawTag(16);
            output.WriteUInt32(HoldDelayMs);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize() {
          int size = 0;
          if (MoveType != global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction.Types.MoveType.AnglePosition) {
            // For example, EndStop (1) costs one tag byte plus a one-byte varint, 2 bytes in all.
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MoveType);
          }
          if (HoldDelayMs != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(HoldDelayMs);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(MoveInstruction other) {
          if (other == null) {
            return;
          }
          // A merge cannot reset MoveType to AnglePosition: if this instruction is EndStop and
          // other's is AnglePosition, it stays EndStop.
          if (other.MoveType != global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction.Types.MoveType.AnglePosition) {
            MoveType = other.MoveType;
          }
          if (other.HoldDelayMs != 0) {
            HoldDelayMs = other.HoldDelayMs;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Ends on tag 0; unmatched tags, including field numbers other than 1 and 2, are kept as
          // unknown fields.
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                // As with WiFiState, an integer that MoveType does not name is kept as a numeric
                // enum value.
                MoveType = (global::TalviRa.Protocol.MoveProfile.Types.MoveInstruction.Types.MoveType) input.ReadEnum();
                break;
              }
              case 16: {
                HoldDelayMs = input.ReadUInt32();
                break;
              }
            }
          }
        }

        #region Nested types
        /// <summary>Container for nested types declared in the MoveInstruction message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static class Types {
          /// <summary>
          /// AnglePosition is 0 and thus the default that is left off the wire; EndStop is 1.
          /// </summary>
          public enum MoveType {
            /// <summary>
            /// Move to angle position.
            /// </summary>
            [pbr::OriginalName("ANGLE_POSITION")] AnglePosition = 0,
            /// <summary>
            //// Move until mechanical stop is hit.
            ///
            /// </summary>
            [pbr::OriginalName("END_STOP")] EndStop = 1,
          }
        }
        #endregion
      }
    }
    #endregion
  }

  #endregion

}

#endregion Designer generated code
