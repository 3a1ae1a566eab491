using System;
using System.IO;
using Shiny.BluetoothLE;
using TalviRa.App.Abstractions;
using TalviRa.App.Models;

namespace TalviRa.App.Services
{
    /// <summary>
    /// Base of the platform firmware updaters.
    /// </summary>
    public abstract class AbstractNordicDFUService : INordicDFUService
    {
        const string DefaultFileName = "firmware.zip";

        protected AbstractNordicDFUService(ILogger logger)
        {
            Logger = logger;
        }

        protected ILogger Logger { get; }

        /// <summary>
        /// Where a downloaded firmware package is kept: the app's data folder.
        /// </summary>
        public string GetDefaultFileLocation()
            => Path.Combine(Configuration.AppDataDirectory, DefaultFileName);

        public abstract IObservable<DFUStatus> Update(IPeripheral peripheral, string? filename = null);
    }
}
