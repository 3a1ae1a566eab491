/*
 * Maps each DeviceCharacteristic value to a fixed GATT characteristic UUID.
 */
using System;

namespace TalviRa.BluetoothSDK
{
    public static class DeviceCharacteristicExtensions
    {
        public static Guid ToGuid(this DeviceCharacteristic characteristic)
        {
            switch (characteristic)
            {
                case DeviceCharacteristic.Send:
                    return Guid.Parse("00000002-0000-1000-8000-00805f9b34fb");
                case DeviceCharacteristic.Receive:
                    return Guid.Parse("00000003-0000-1000-8000-00805f9b34fb");
				case DeviceCharacteristic.HomeKitReceive:
					return Guid.Parse("22db1000-6ea8-4c3a-a391-01a976306528");
				case DeviceCharacteristic.HomeKitSend:
					return Guid.Parse("22DB1100-6EA8-4C3A-A391-01A976306528");
				case DeviceCharacteristic.NordicUartRX:
					return Guid.Parse("6E400002-B5A3-F393-E0A9-E50E24DCCA9E");
				case DeviceCharacteristic.NordicUartTX:
					return Guid.Parse("6E400003-B5A3-F393-E0A9-E50E24DCCA9E");

				// Guid.Parse accepts both the lower-case and upper-case forms used above, and the
				// string is parsed on every call. Any value without a case throws
				// NotSupportedException.
				default:
                    throw new NotSupportedException($"No GUID exists for {characteristic}");
            }
        }
    }
}
