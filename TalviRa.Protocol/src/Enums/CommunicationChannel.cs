/*
 * Lists the transports a message can go over, Bluetooth or Wi-Fi, with NoChannel as zero, so an
 * unset field of this type reads as no channel.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TalviRa.Enums {

  #region Enums
  public enum CommunicationChannel {
    [pbr::OriginalName("NO_CHANNEL")] NoChannel = 0,
    [pbr::OriginalName("BLUETOOTH_CHANNEL")] BluetoothChannel = 1,
    [pbr::OriginalName("WIFI_CHANNEL")] WifiChannel = 2,
  }

  #endregion
}

#endregion Designer generated code
