/*
 * Declares a Unit command initialised with firmware type, version, address, size and a 16-bit CRC.
 */
using TalviRa.Messages.Enumerations;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IStartFirmwareUpdateCmd :  IObservableBleCmd<Unit>
    {
        IStartFirmwareUpdateCmd Init(FirmwareType type, uint version, uint address, uint size, ushort crc);
    }
}
