/*
 * Gives each lock position its protobuf number, so a lock's state travels as a small integer and
 * turns back into a named member on the receiving side.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TalviRa.Enums {

  #region Enums
  /// <summary>Holder for enum LockState</summary>
  public enum LockState {
    /// <summary>
    /// Any LockState that has not been set holds zero and so reports this member rather than a real
    /// position.
    /// </summary>
    [pbr::OriginalName("UNKNOWN")] Unknown = 0,
    [pbr::OriginalName("SECURE")] Secure = 1,
    [pbr::OriginalName("UNSECURE")] Unsecure = 2,
    [pbr::OriginalName("JAMMED")] Jammed = 3,
    [pbr::OriginalName("LATCHED")] Latched = 4,
  }
}
#endregion

#endregion Designer generated code
