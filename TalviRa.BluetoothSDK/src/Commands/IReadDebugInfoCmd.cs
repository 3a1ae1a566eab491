using TalviRa.BluetoothSDK.Models;

namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Reads the lock's diagnostics line.
    /// </summary>
    public interface IReadDebugInfoCmd : IObservableBleCmd<DuoDebugInfo>
    {
    }
}
