/*
 * Tags firmware images by kind, and each kind has its own bit (1, 2, 4, 8), so kinds can be joined
 * with OR; for example, application plus Wi-Fi gives 9, and zero means unknown.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TalviRa.Enums {

  #region Enums
  public enum FirmwareType {
    [pbr::OriginalName("UNKNOWN_FIRMWARE")] UnknownFirmware = 0,
    [pbr::OriginalName("FW_APPLICATION")] FwApplication = 1,
    [pbr::OriginalName("FW_SOFTDEVICE")] FwSoftdevice = 2,
    [pbr::OriginalName("FW_BOOTLOADER")] FwBootloader = 4,
    [pbr::OriginalName("FW_WIFI")] FwWifi = 8,
  }

  #endregion
}

#endregion Designer generated code
