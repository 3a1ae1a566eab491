/*
 * Maps each DeviceService value to a fixed GATT service UUID.
 */
using System;

namespace TalviRa.BluetoothSDK
{
    public static class DeviceServiceExtensions
    {
        public static Guid ToGuid(this DeviceService service)
        {
            switch (service)
            {
                // Send, Receive and the Uno message service are one GATT service, so all map to one UUID.
                case DeviceService.Send:
                case DeviceService.Receive:
                case DeviceService.UnoMessageService:
                    return Guid.Parse("0000fe3f-0000-1000-8000-00805f9b34fb");
				case DeviceService.SendHomeKit:
					return Guid.Parse("00000044-0000-1000-8000-0026BB765291");
				case DeviceService.HomeKitLockMechanism:
					return Guid.Parse("00000045-0000-1000-8000-0026BB765291");
				case DeviceService.NordicUart:
					return Guid.Parse("6E400001-B5A3-F393-E0A9-E50E24DCCA9E");

				// Unlisted values throw NotImplementedException, not the NotSupportedException
				// that DeviceCharacteristicExtensions throws, so a caller catching one will not
				// catch the other.
				default:
                    throw new NotImplementedException($"Unknown GUID for service {service}");
            }
        }
    }
}
