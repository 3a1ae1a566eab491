/*
 * Declares a Unit command carrying LockMotorSettings, which the Duo implementation sends
 * encrypted.
 */
using TalviRa.Protocol;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IWriteLockMotorSettingsCmd : IObservableBleCmd<Unit>
    {
        IWriteLockMotorSettingsCmd SetSettings(LockMotorSettings settings);
    }
}
