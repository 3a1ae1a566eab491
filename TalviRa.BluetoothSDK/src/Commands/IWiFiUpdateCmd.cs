/*
 * Declares an int-valued command configured with a firmware URL.
 */
using System;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IWiFiUpdateCmd : IObservableBleCmd<int>
    {
        IWiFiUpdateCmd SetFirmwareUrl(Uri url);
    }
}
