/*
 * Exception for a device that is not nearby, with the three usual exception constructors.
 */
using System;

namespace TalviRa.BluetoothSDK.Exceptions
{
    public class DeviceNotNearbyException : Exception
    {
        public DeviceNotNearbyException()
        {
        }

        public DeviceNotNearbyException(string message) : base(message)
        {
        }

        public DeviceNotNearbyException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
