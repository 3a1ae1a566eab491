/*
 * Declares a Unit command that carries a byte array set through SetData.
 */
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IUploadFirmwarePartCmd : IObservableBleCmd<Unit>
    {
        IUploadFirmwarePartCmd SetData(byte[] data);
    }
}
