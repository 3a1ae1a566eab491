/*
 * Reads the lock state through ReadCmd<ReadLockState> and exposes only its State field as a
 * LockState stream.
 */
using System;
using System.Reactive.Linq;
using TalviRa.Enums;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class ReadLockStateCmd : ReadCmd<ReadLockState>, IReadLockStateCmd
    {
        IObservable<LockState> IObservableBleCmd<LockState>.Execute(IBluetoothDevice device)
        {
            return Execute(device).Select(msg => msg.State);
        }
    }
}
