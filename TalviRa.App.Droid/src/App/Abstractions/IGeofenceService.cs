using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalviRa.App.Models;

namespace TalviRa.App.Abstractions
{
    /// <summary>
    /// Monitors regions; the events carry the identifier of the region entered or left.
    /// </summary>
    public interface IGeofenceService
    {
        event EventHandler<string> RegionEntered;
        event EventHandler<string> RegionExited;

        Task<IEnumerable<Region>> GetMonitoredRegions();
        Task StartMonitoringRegion(Region region);
        Task StopMonitoringRegion(string identifier);
    }
}
