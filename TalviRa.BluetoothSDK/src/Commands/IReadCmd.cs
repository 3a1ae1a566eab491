/*
 * Declares a read command whose SendEncrypted call defaults to true.
 */
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IReadCmd<T> : IObservableBleCmd<T>
    {
        IReadCmd<T> SendEncrypted(bool encrypt = true);
    }
}
