/*
 * Declares a Unit command that carries a WiFiSettings message to write.
 */
using TalviRa.Protocol;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IWiFiWriteSettingsCmd :
        IObservableBleCmd<Unit>
    {
        IWiFiWriteSettingsCmd SetSettings(WiFiSettings settings);
    }
}
