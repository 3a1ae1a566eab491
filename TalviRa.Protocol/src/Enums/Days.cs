/*
 * Encodes the weekdays as single bits, Monday 1 up to Sunday 64, so that several days fit into one
 * number joined with bitwise OR.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TalviRa.Enums {

  #region Enums
  public enum Days {
    /// <summary>
    /// Zero means no day at all; for example, Monday | Wednesday | Friday = 1 + 4 + 16 = 21.
    /// </summary>
    [pbr::OriginalName("NO_DAYS")] NoDays = 0,
    [pbr::OriginalName("MONDAY")] Monday = 1,
    [pbr::OriginalName("TUESDAY")] Tuesday = 2,
    [pbr::OriginalName("WEDNESDAY")] Wednesday = 4,
    [pbr::OriginalName("THURSDAY")] Thursday = 8,
    [pbr::OriginalName("FRIDAY")] Friday = 16,
    [pbr::OriginalName("SATURDAY")] Saturday = 32,
    [pbr::OriginalName("SUNDAY")] Sunday = 64,
  }

  #endregion
}

#endregion Designer generated code
