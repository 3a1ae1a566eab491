/*
 * Numbers the firmware subsystems that trace output can be tied to, with each protobuf number
 * paired with its proto-side name.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TalviRa.Enums {

  #region Enums

  /// <summary>Holder for enum TraceFlag</summary>
  public enum TraceFlag {
    /// <summary>
    /// Every member after None is a distinct power of two, so ORing them gives sums that never
    /// collide: Motor | Angle is 3 and LockModule | Wifi is 68. The type has no FlagsAttribute, so
    /// ToString on such a sum prints the bare number.
    /// </summary>
    [pbr::OriginalName("NONE")] None = 0,
    [pbr::OriginalName("MOTOR")] Motor = 1,
    [pbr::OriginalName("ANGLE")] Angle = 2,
    [pbr::OriginalName("LOCK_MODULE")] LockModule = 4,
    [pbr::OriginalName("BLE_MODULE")] BleModule = 8,
    [pbr::OriginalName("KEY_VALUE_STORE")] KeyValueStore = 16,
    [pbr::OriginalName("MESSAGE_HANDLER")] MessageHandler = 32,
    [pbr::OriginalName("WIFI")] Wifi = 64,
    [pbr::OriginalName("HOMEKIT")] Homekit = 128,
    [pbr::OriginalName("TIME")] Time = 256,
    [pbr::OriginalName("CURRENT")] Current = 512,
    [pbr::OriginalName("ACCELEROMETER")] Accelerometer = 1024,
    [pbr::OriginalName("ENCRYPTION")] Encryption = 2048,
  }
  #endregion

}

#endregion Designer generated code
