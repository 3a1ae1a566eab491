/*
 * Maps device kinds to the numbers carried on the wire; each member's OriginalName attribute keeps
 * the protobuf spelling that reflection and JSON use.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TalviRa.Enums {

  #region Enums
  /// <summary>Holder for enum FridayDeviceType</summary>
  public enum FridayDeviceType {
    /// <summary>
    /// Zero is the C# default of the type, so a value that was never set reads as this member.
    /// </summary>
    [pbr::OriginalName("UNKNOWN_FRIDAY_DEVICE_TYPE")] UnknownFridayDeviceType = 0,
    [pbr::OriginalName("UNO")] Uno = 16,
    [pbr::OriginalName("DUO")] Duo = 32,
  }
}
#endregion

#endregion Designer generated code
