/*
 * Declares a Unit command initialised with firmware type, version, address, size, CRC and a resume
 * position.
 */
using TalviRa.Messages.Enumerations;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IResumeFirmwareUploadCmd : IObservableBleCmd<Unit>
    {
        IResumeFirmwareUploadCmd Init(FirmwareType type, uint version, uint address, uint size, ushort crc, uint resumePosition);
    }
}
