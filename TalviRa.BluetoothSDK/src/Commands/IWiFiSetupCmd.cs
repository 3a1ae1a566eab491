/*
 * Declares a Unit command initialised with an SSID and a password.
 */
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IWiFiSetupCmd : IObservableBleCmd<Unit>
    {
        IWiFiSetupCmd Init(string ssid, string password);
    }
}
