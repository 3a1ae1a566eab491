using Shiny.Locations;
using Xamarin.Essentials;

namespace TalviRa.App.Models
{
    /// <summary>
    /// A circle around a lock, monitored for auto-unlock; the pin on the map carries PinLabel.
    /// </summary>
    public class Region
    {
        public Region(string identifier, Location center, double radius, string pinLabel)
        {
            Identifier = identifier;
            Center = center;
            Radius = radius;
            PinLabel = pinLabel;
        }

        public string Identifier { get; }
        public Location Center { get; }

        /// <summary>
        /// In meters.
        /// </summary>
        public double Radius { get; }
        public string PinLabel { get; }
    }

    public static class RegionExtensions
    {
        /// <summary>
        /// The Shiny region with the same identifier, center and radius.
        /// </summary>
        public static GeofenceRegion ToGeofenceRegion(this Region region)
            => new GeofenceRegion(region.Identifier, new Position(region.Center.Latitude, region.Center.Longitude), Distance.FromMeters(region.Radius));
    }
}
