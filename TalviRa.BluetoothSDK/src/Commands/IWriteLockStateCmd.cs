/*
 * Declares a command that emits position pairs, configured with a desired lock state that it
 * exposes back through State.
 */
using TalviRa.Protocol;
using TalviRa.Enums;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IWriteLockStateCmd :
         IObservableBleCmd<(int Position, int ActualPosition)>
    {
        LockState State { get; }

        IWriteLockStateCmd SetDesiredState(LockState state);
    }
}
