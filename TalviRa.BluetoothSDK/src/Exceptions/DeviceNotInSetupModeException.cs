using System;

namespace TalviRa.BluetoothSDK.Exceptions
{
    /// <summary>
    /// The lock refused setup because it is not in setup mode.
    /// </summary>
    public class DeviceNotInSetupModeException : Exception
    {
        public DeviceNotInSetupModeException(string manufacturerId) : base($"{manufacturerId} is not in setup mode")
        {
            ManufacturerId = manufacturerId;
        }

        public string ManufacturerId { get; }
    }
}
