using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;

namespace TalviRa.Messages.Models
{
    /// <summary>
    /// A Duo known from its advertisement; its public key is set once read from the device.
    /// </summary>
    public class LockDuoInfo : IDeviceInfo
    {
        public byte[] PublicKey { get; set; }
        public uint BatteryCharge { get; }
        public IVersion Version { get; }
        public FridayDeviceType DeviceType => FridayDeviceType.Duo;
    }
}
