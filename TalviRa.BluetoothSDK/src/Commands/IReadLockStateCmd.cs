using TalviRa.Enums;

namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Reads the lock's current state.
    /// </summary>
    public interface IReadLockStateCmd : IObservableBleCmd<LockState>
    {
    }
}
