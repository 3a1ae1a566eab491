/*
 * Declares a Unit command configured with an integer mode value.
 */
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IWiFiSetModeCmd : IObservableBleCmd<Unit>
    {
        IWiFiSetModeCmd Mode(int mode);
    }
}
