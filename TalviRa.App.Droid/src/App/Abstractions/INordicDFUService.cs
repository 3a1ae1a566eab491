using System;
using Shiny.BluetoothLE;
using TalviRa.App.Models;

namespace TalviRa.App.Abstractions
{
    /// <summary>
    /// Updates a lock's firmware with Nordic DFU; without a file name the default firmware file is
    /// used.
    /// </summary>
    public interface INordicDFUService
    {
        IObservable<DFUStatus> Update(IPeripheral peripheral, string? filename = null);
    }
}
