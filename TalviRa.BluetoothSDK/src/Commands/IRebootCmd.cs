using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Reboots the lock; completes when it drops the connection.
    /// </summary>
    public interface IRebootCmd : IObservableBleCmd<Unit>
    {
    }
}
