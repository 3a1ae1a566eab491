/*
 * Declares a Unit write command whose message type is the generic parameter.
 */
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IWriteCmd<T> : IObservableBleCmd<Unit>
    {
        IWriteCmd<T> SetMessage(T message);
    }
}
