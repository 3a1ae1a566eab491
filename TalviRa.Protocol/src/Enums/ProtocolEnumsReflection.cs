/*
 * Builds the Protobuf file descriptor for the protocol's shared enum definitions and exposes it
 * through Descriptor. The serialized descriptor is embedded as base64 text. The static constructor
 * decodes it and registers it with the runtime together with the seven CLR enum types, so the
 * descriptor exists before any member of the class is read.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Enums
namespace TalviRa.Enums {

  /// <summary>Holder for reflection information generated from protocol_enums.proto</summary>
  public static class ProtocolEnumsReflection {

    #region Descriptor
    /// <summary>File descriptor for protocol_enums.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property first runs the static constructor, so callers never see the field
      // before it is assigned.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static ProtocolEnumsReflection() {
      // The fragments are joined and then decoded in one step; a damaged fragment makes
      // FromBase64String throw, which surfaces as a TypeInitializationException on first use of
      // the class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRwcm90b2NvbF9lbnVtcy5wcm90bxIRZnJpZGF5X2hvbWUuZW51bXMqbwoE",
            "RGF5cxILCgdOT19EQVlTEAASCgoGTU9OREFZEAESCwoHVFVFU0RBWRACEg0K",
            "CVdFRE5FU0RBWRAEEgwKCFRIVVJTREFZEAgSCgoGRlJJREFZEBASDAoIU0FU",
            "VVJEQVkQIBIKCgZTVU5EQVkQQCo+Cg1BY2Nlc3NLZXlUeXBlEhcKE1VOS05P",
            "V05fQUNDRVNTX1RZUEUQABIJCgVPV05FUhABEgkKBUdVRVNUEAIqSwoJTG9j",
            "a1N0YXRlEgsKB1VOS05PV04QABIKCgZTRUNVUkUQARIMCghVTlNFQ1VSRRAC",
            "EgoKBkpBTU1FRBADEgsKB0xBVENIRUQQBCrMAQoJVHJhY2VGbGFnEggKBE5P",
            "TkUQABIJCgVNT1RPUhABEgkKBUFOR0xFEAISDwoLTE9DS19NT0RVTEUQBBIO",
            "CgpCTEVfTU9EVUxFEAgSEwoPS0VZX1ZBTFVFX1NUT1JFEBASEwoPTUVTU0FH",
            "RV9IQU5ETEVSECASCAoEV0lGSRBAEgwKB0hPTUVLSVQQgAESCQoEVElNRRCA",
            "AhIMCgdDVVJSRU5UEIAEEhIKDUFDQ0VMRVJPTUVURVIQgAgSDwoKRU5DUllQ",
            "VElPThCAECpPChRDb21tdW5pY2F0aW9uQ2hhbm5lbBIOCgpOT19DSEFOTkVM",
            "EAASFQoRQkxVRVRPT1RIX0NIQU5ORUwQARIQCgxXSUZJX0NIQU5ORUwQAipr",
            "CgxGaXJtd2FyZVR5cGUSFAoQVU5LTk9XTl9GSVJNV0FSRRAAEhIKDkZXX0FQ",
            "UExJQ0FUSU9OEAESEQoNRldfU09GVERFVklDRRACEhEKDUZXX0JPT1RMT0FE",
            "RVIQBBILCgdGV19XSUZJEAgqRAoQRnJpZGF5RGV2aWNlVHlwZRIeChpVTktO",
            "T1dOX0ZSSURBWV9ERVZJQ0VfVFlQRRAAEgcKA1VOTxAQEgcKA0RVTxAgYgZw",
            "cm90bzM="));
      // The empty array means this descriptor imports no other proto files. The runtime pairs the
      // enum types with the descriptor's enums by position, so their order here has to follow the
      // declaration order in the proto file. The two nulls mean the file declares no messages and
      // no extensions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::TalviRa.Enums.Days), typeof(global::TalviRa.Enums.AccessKeyType), typeof(global::TalviRa.Enums.LockState), typeof(global::TalviRa.Enums.TraceFlag), typeof(global::TalviRa.Enums.CommunicationChannel), typeof(global::TalviRa.Enums.FirmwareType), typeof(global::TalviRa.Enums.FridayDeviceType), }, null, null));
    }
    #endregion

  }
}

#endregion Enums
#endregion Designer generated code
