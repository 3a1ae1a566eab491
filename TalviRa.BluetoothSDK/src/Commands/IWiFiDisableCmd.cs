using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Turns Wi-Fi off.
    /// </summary>
    public interface IWiFiDisableCmd : IObservableBleCmd<Unit>
    {
    }
}
