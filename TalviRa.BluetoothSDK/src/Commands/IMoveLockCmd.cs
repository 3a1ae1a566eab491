/*
 * Declares a command that emits position pairs and is set by an angle, which is absolute unless
 * moveRelative is true.
 */
using TalviRa.Enums;
using TalviRa.Protocol;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IMoveLockCmd : IObservableBleCmd<(int Position, int ActualPosition)>
    {
        IMoveLockCmd SetAngle(int angle, bool moveRelative = false);
    }
}
