using System;

namespace TalviRa.Abstractions.Exceptions
{
    /// <summary>
    /// Looking up a known device failed; the step tells where.
    /// </summary>
    public class GetKnownDeviceException : Exception
    {
        public GetKnownDeviceException(Steps step) : base("Getting the known device failed: " + step)
        {
        }

        public enum Steps
        {
            NoDeviceStored,
            NoPeripheralForGivenManufacturerId,
            DeviceNotFoundUsingKnownPeripheral,
        }
    }
}
