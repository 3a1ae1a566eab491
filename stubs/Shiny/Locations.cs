// Stand-in for Shiny.Locations' geofencing: the region types, IGeofenceManager (a registry of monitored regions), IGeofenceDelegate and UseGeofencing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Shiny.Locations;

namespace Shiny.Locations
{
    public enum GeofenceState
    {
        Unknown,
        Entered,
        Exited
    }

    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class Distance
    {
        Distance(double meters)
        {
            TotalMeters = meters;
        }

        public double TotalMeters { get; }

        public static Distance FromMeters(double meters) => new Distance(meters);
    }

    public class GeofenceRegion
    {
        public GeofenceRegion(string identifier, Position center, Distance radius)
        {
            Identifier = identifier;
            Center = center;
            Radius = radius;
        }

        public string Identifier { get; }
        public Position Center { get; }
        public Distance Radius { get; }
    }

    public interface IGeofenceDelegate
    {
        Task OnStatusChanged(GeofenceState newStatus, GeofenceRegion region);
    }

    public interface IGeofenceManager
    {
        Task<IEnumerable<GeofenceRegion>> GetMonitorRegions();
        Task StartMonitoring(GeofenceRegion region);
        Task StopMonitoring(string identifier);
    }

    /// <summary>
    /// Keeps the monitored regions by identifier; the platform reports crossings through
    /// ReportTransition, which tells every registered delegate.
    /// </summary>
    public class GeofenceManager : IGeofenceManager
    {
        readonly IServiceProvider _services;
        readonly Dictionary<string, GeofenceRegion> _regions = new Dictionary<string, GeofenceRegion>();

        public GeofenceManager(IServiceProvider services)
        {
            _services = services;
        }

        public Task<IEnumerable<GeofenceRegion>> GetMonitorRegions()
        {
            lock (_regions)
                return Task.FromResult<IEnumerable<GeofenceRegion>>(_regions.Values.ToList());
        }

        /// <summary>
        /// A region with the identifier of one already monitored replaces it.
        /// </summary>
        public Task StartMonitoring(GeofenceRegion region)
        {
            lock (_regions)
                _regions[region.Identifier] = region;
            return Task.CompletedTask;
        }

        public Task StopMonitoring(string identifier)
        {
            lock (_regions)
                _regions.Remove(identifier);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The device entered or left a region; ignored for regions not monitored.
        /// </summary>
        public async Task ReportTransition(string identifier, GeofenceState state)
        {
            GeofenceRegion region;
            lock (_regions)
                if (!_regions.TryGetValue(identifier, out region))
                    return;

            foreach (var geofenceDelegate in _services.GetServices<IGeofenceDelegate>().Distinct())
                await geofenceDelegate.OnStatusChanged(state, region);
        }
    }
}

namespace Shiny
{
    public static class GeofencingServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the geofence manager, and TDelegate as one singleton that also serves
        /// IGeofenceDelegate.
        /// </summary>
        public static void UseGeofencing<TDelegate>(this IServiceCollection services) where TDelegate : class, IGeofenceDelegate
        {
            services.TryAddSingleton<IGeofenceManager, GeofenceManager>();
            services.TryAddSingleton<TDelegate>();
            services.AddSingleton<IGeofenceDelegate>(sp => sp.GetRequiredService<TDelegate>());
        }
    }
}
