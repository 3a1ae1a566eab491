/*
 * Connects the Shiny geofence manager to the app's region model. It starts monitoring an app
 * Region and stops monitoring one by identifier. It lists the monitored regions as app Region
 * objects. It turns Shiny's enter and exit callbacks into RegionEntered and RegionExited events
 * that carry the region identifier.
 */
using TalviRa.App.Abstractions;
using TalviRa.App.Models;
using TalviRa.App.Utils;
using Shiny.Locations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TalviRa.App.Droid
{
    public class GeofenceService : IGeofenceService, IGeofenceDelegate
    {
        readonly ILogger _logger;
        readonly IGeofenceManager _geofenceManager;
        public event EventHandler<string> RegionEntered;
        public event EventHandler<string> RegionExited;

        public GeofenceService(ILogger logger, IGeofenceManager geofenceManager)
        {
            _logger = logger;
            _geofenceManager = geofenceManager;
        }

        public async Task<IEnumerable<Models.Region>> GetMonitoredRegions()
        {
            var regions = await _geofenceManager.GetMonitorRegions();

            // Each region is rebuilt from its identifier, center and radius in meters, and the
            // last Region argument is always an empty string. Select is lazy, so the mapping runs
            // only when the caller enumerates the result.
            return regions.Select(r => new Models.Region(r.Identifier, new Xamarin.Essentials.Location(r.Center.Latitude, r.Center.Longitude), r.Radius.TotalMeters, ""));
        }

        /// <summary>
        /// Called by Shiny when a region's state changes. States other than Entered or Exited raise
        /// no event and are only logged.
        /// </summary>
        public Task OnStatusChanged(GeofenceState newStatus, GeofenceRegion region)
        {
            switch (newStatus)
            {
                case GeofenceState.Entered:
                    RegionEntered?.Invoke(this, region.Identifier);
                    break;
                case GeofenceState.Exited:
                    RegionExited?.Invoke(this, region.Identifier);
                    break;
                default:
                    _logger.Verbose($"GeofenceState changed to: {newStatus}.");
                    break;
            }
            return Task.CompletedTask;
        }

        public async Task StartMonitoringRegion(Models.Region region)
        {
            await _geofenceManager.StartMonitoring(region.ToGeofenceRegion());
        }

        public async Task StopMonitoringRegion(string identifier)
        {
            await _geofenceManager.StopMonitoring(identifier);
        }
    }
}
