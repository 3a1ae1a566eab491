/*
 * Declares a Unit command that takes a lock state to calibrate and exposes it through State.
 */
using TalviRa.Protocol;
using TalviRa.Enums;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface ICalibrateStateCmd :
        IObservableBleCmd<Unit>
    {
        LockState State { get; }

        ICalibrateStateCmd SetStateToCalibrate(LockState state);
    }
}
