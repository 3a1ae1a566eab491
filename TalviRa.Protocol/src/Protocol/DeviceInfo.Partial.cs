using TalviRa.Messages.Abstractions;

namespace TalviRa.Protocol
{
    /// <summary>
    /// A Duo's device info as the Bluetooth SDK keeps it, so its public key serves the encrypted
    /// commands.
    /// </summary>
    public partial class DeviceInfo : IDeviceInfo
    {
        byte[] IDeviceInfo.PublicKey => PublicKey.ToByteArray();

        uint IDeviceInfo.BatteryCharge => 0;

        IVersion IDeviceInfo.Version => null;

        TalviRa.Messages.Enumerations.FridayDeviceType IDeviceInfo.DeviceType => TalviRa.Messages.Enumerations.FridayDeviceType.Duo;
    }
}
