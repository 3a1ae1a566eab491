using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Resets the lock to factory settings; completes when it drops the connection.
    /// </summary>
    public interface IFactoryResetCmd : IObservableBleCmd<Unit>
    {
    }
}
