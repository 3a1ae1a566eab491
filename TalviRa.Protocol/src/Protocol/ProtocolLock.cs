/*
 * Lists the numbers that identify each kind of message exchanged with the lock, plus the stages of
 * the Wi-Fi link; both are protobuf enums, so only the numbers go over the wire. The message
 * numbers sit in spaced blocks: 0–4, 16–20, 31–35, 48–50, 128–131, 256–271, 512–515 and 768. A
 * number inside a gap has no member, but a C# enum variable still holds it.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TalviRa.Protocol {

  #region Enums
  /// <summary>Holder for enum MessageType</summary>
  public enum MessageType {
    /// <summary>
    /// Zero is also the C# default, so a message whose type was never filled in lands here.
    /// </summary>
    [pbr::OriginalName("UNKNOWN")] Unknown = 0,
    [pbr::OriginalName("COMMAND_RESPONSE")] CommandResponse = 1,
    [pbr::OriginalName("READ_REQUEST")] ReadRequest = 2,
    [pbr::OriginalName("TEST_REQUEST")] TestRequest = 3,
    [pbr::OriginalName("LOG")] Log = 4,
    /// <summary>
    /// This block starts at 16 and ends at 20. The numbers 21 to 30 are undefined before
    /// LockLiveState at 31, so none of them parse to a name.
    /// </summary>
    [pbr::OriginalName("READ_LOCK_STATE")] ReadLockState = 16,
    [pbr::OriginalName("WRITE_LOCK_STATE")] WriteLockState = 17,
    [pbr::OriginalName("MOVE_LOCK")] MoveLock = 18,
    [pbr::OriginalName("CALIBRATE_LOCK_STATE")] CalibrateLockState = 19,
    [pbr::OriginalName("MOVE_PROFILE")] MoveProfile = 20,
    [pbr::OriginalName("LOCK_LIVE_STATE")] LockLiveState = 31,
    [pbr::OriginalName("TRUST_KEY")] TrustKey = 32,
    [pbr::OriginalName("START_SETUP")] StartSetup = 33,
    [pbr::OriginalName("SETUP_CODE")] SetupCode = 34,
    [pbr::OriginalName("CURRENT_TIME")] CurrentTime = 35,
    [pbr::OriginalName("DEVICE_INFO")] DeviceInfo = 48,
    [pbr::OriginalName("LOCK_DEBUG_INFO")] LockDebugInfo = 49,
    [pbr::OriginalName("LOCK_MOTOR_SETTINGS")] LockMotorSettings = 50,
    [pbr::OriginalName("ENTER_DFU_MODE")] EnterDfuMode = 128,
    [pbr::OriginalName("REBOOT")] Reboot = 129,
    [pbr::OriginalName("FACTORY_RESET")] FactoryReset = 130,
    [pbr::OriginalName("IDENTIFY")] Identify = 131,
    [pbr::OriginalName("WIFI_POWER_STATE")] WifiPowerState = 256,
    [pbr::OriginalName("WIFI_SCAN")] WifiScan = 257,
    [pbr::OriginalName("WIFI_ACCESS_POINT")] WifiAccessPoint = 258,
    [pbr::OriginalName("WIFI_CONNECT")] WifiConnect = 259,
    [pbr::OriginalName("WIFI_STATUS")] WifiStatus = 260,
    /// <summary>
    /// The values jump from 260 to 268, so 261 to 267 have no members. Casting one of those numbers
    /// gives an unnamed MessageType whose ToString returns the digits.
    /// </summary>
    [pbr::OriginalName("WIFI_SETTINGS")] WifiSettings = 268,
    [pbr::OriginalName("WIFI_AT_RELAY")] WifiAtRelay = 269,
    [pbr::OriginalName("WIFI_SET_MODE")] WifiSetMode = 270,
    [pbr::OriginalName("WIFI_OTA_UPDATE")] WifiOtaUpdate = 271,
    [pbr::OriginalName("HOMEKIT_SETUP_INFO")] HomekitSetupInfo = 512,
    [pbr::OriginalName("BLUETOOTH_INFO")] BluetoothInfo = 513,
    [pbr::OriginalName("TRACE_DATA")] TraceData = 514,
    [pbr::OriginalName("TRACE_CONFIG")] TraceConfig = 515,
    [pbr::OriginalName("PROGRESS")] Progress = 768,
  }

  /// <summary>Holder for enum WiFiState</summary>
  public enum WiFiState {
    /// <summary>
    /// The states run from 0 to 5 with no gaps, so a plain comparison such as state &gt;= GotIp
    /// picks out GotIp and Connected.
    /// </summary>
    [pbr::OriginalName("OFF")] Off = 0,
    [pbr::OriginalName("INITIALISING")] Initialising = 1,
    [pbr::OriginalName("READY")] Ready = 2,
    [pbr::OriginalName("NOT_CONNECTED")] NotConnected = 3,
    [pbr::OriginalName("GOT_IP")] GotIp = 4,
    [pbr::OriginalName("CONNECTED")] Connected = 5,
  }
  #endregion

}

#endregion Designer generated code
