/*
 * Declares a Unit command with a factory flag; calling SetFromFactory with no argument passes
 * false.
 */
using TalviRa.BluetoothSDK.Commands;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IEnterDfuModeCmd : IObservableBleCmd<System.Reactive.Unit>
    {
        bool IsFromFactory { get; }

        IEnterDfuModeCmd SetFromFactory(bool isFromFactory = false);
    }
}
