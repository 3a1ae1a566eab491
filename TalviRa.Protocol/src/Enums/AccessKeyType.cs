/*
 * Names the kinds of access key, Owner or Guest, with UnknownAccessType as the zero value that an
 * unset protobuf enum field reads as.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TalviRa.Enums {

  #region Enums
  public enum AccessKeyType {
    [pbr::OriginalName("UNKNOWN_ACCESS_TYPE")] UnknownAccessType = 0,
    [pbr::OriginalName("OWNER")] Owner = 1,
    [pbr::OriginalName("GUEST")] Guest = 2,
  }

  #endregion
}

#endregion Designer generated code
