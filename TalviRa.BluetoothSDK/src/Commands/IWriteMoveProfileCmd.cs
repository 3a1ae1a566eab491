/*
 * Declares a Unit command given one move instruction per lock state; the Duo implementation keeps
 * only Secure and Unsecure.
 */
using TalviRa.Enums;
using TalviRa.Protocol;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IWriteMoveProfileCmd : IObservableBleCmd<Unit>
    {
        IWriteMoveProfileCmd SetMoveInstruction(LockState state, MoveProfile.Types.MoveInstruction instruction);
    }
}
