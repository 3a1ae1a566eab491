/*
 * An immutable set of five 32-bit firmware versions. FirmwareInfoMessage reads and writes it, and
 * LockUnoInfo hands it out as an IVersion.
 */
using TalviRa.Messages.Abstractions;

namespace TalviRa.Messages.Models
{
    /// <summary>
    /// The firmware versions an Uno reports in its basic info.
    /// </summary>
    public class FirmwareVersionLockG2 : IVersion
    {
        /// <summary>
        /// The constructor takes wifi before hardware, unlike the wire order and ToString, so
        /// callers must pass arguments in this order or name them.
        /// </summary>
        public FirmwareVersionLockG2(uint softdevice, uint application, uint bootloader, uint wifi, uint hardware)
        {
            Softdevice = softdevice;
            Application = application;
            Bootloader = bootloader;
            WiFi = wifi;
            Hardware = hardware;
        }

        public uint Softdevice { get; }
        public uint Application { get; }
        public uint Bootloader { get; }
        public uint WiFi { get; }
        public uint Hardware { get; }

        public override string ToString()
        {
            return $"SD: {Softdevice} App: {Application} BL: {Bootloader} HW: {Hardware} WiFi: {WiFi}";
        }
    }
}
