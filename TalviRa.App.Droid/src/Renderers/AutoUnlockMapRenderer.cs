/*
 * Draws an auto-unlock region on the Android map as one pin and a translucent red circle, and
 * keeps them in step with the Forms map's Region. OnElementChanged moves the RegionChanged
 * subscription to the new element. Each change goes through UpdateRegion, which on the main thread
 * resizes the existing circle, redraws both shapes at a new center, or replaces everything for a
 * new pin label. The drawn native markers and circles are kept in two lists so they can be found
 * and removed later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using TalviRa.App.Models;
using TalviRa.App.Views.Partials;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Map = Xamarin.Forms.Maps.Map;
using Region = TalviRa.App.Models.Region;

[assembly: ExportRenderer(typeof(AutoUnlockMap), typeof(TalviRa.App.Droid.Renderers.AutoUnlockMapRenderer))]

namespace TalviRa.App.Droid.Renderers
{
    public class AutoUnlockMapRenderer : MapRenderer
    {
        AutoUnlockMap _map;
        readonly List<Circle> _circles = new List<Circle>();
        readonly List<Marker> _markers = new List<Marker>();

        public AutoUnlockMapRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Map> args)
        {
            base.OnElementChanged(args);

            // The old element's handler is removed first; otherwise a detached map would keep
            // calling into this renderer.
            if (_map != null)
            {
                _map.RegionChanged -= HandleRegionChanged;
            }

            _map = (AutoUnlockMap)args.NewElement;

            if (_map != null)
            {
                _map.RegionChanged += HandleRegionChanged;
            }
        }

        private static LatLng GetCenter(Region region)
            => new LatLng
                (
                    region.Center.Latitude,
                    region.Center.Longitude
                );

        /// <summary>
        /// Coordinates are compared exactly, so any change in either value counts as a move.
        /// </summary>
        private static bool IsSamePosition(LatLng p1, Location p2)
        {
            return p1.Latitude == p2.Latitude && p1.Longitude == p2.Longitude;
        }

        private void HandleRegionChanged(object sender, EventArgs e)
        {
            if (_map is null || _map.Region is null)
            {
                return;
            }

            UpdateRegion(_map.Region);
        }

        private void UpdateRegion(Region region)
        {
            if (region == null)
            {
                return;
            }

            // Native marker and circle calls are sent to the main thread, and each change queues
            // its own update with the region it captured.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // A pin is matched to the region by its title, which DrawPin sets from PinLabel.
                var marker = _markers.FirstOrDefault(m => m.Title == region.PinLabel);
                if (marker is not null)
                {
                    // Same label at a new center: the pin and every circle are dropped, and both
                    // are drawn again at the new position.
                    if (!IsSamePosition(marker.Position, region.Center))
                    {
                        _markers.Remove(marker);
                        marker.Remove();
                        RemoveRegion();
                        DrawPin(region);
                        DrawRegion(region);
                    }
                    else
                    {
                        // Same label and center means only the radius changed, so the circle at
                        // that center is resized in place.
                        var circle = _circles.FirstOrDefault(c => IsSamePosition(c.Center, region.Center));
                        circle.Radius = region.Radius;
                    }

                    return;
                }

                // A new label replaces the pin drawn before, so one pin is kept.
                _markers.ForEach(m => m.Remove());
                _markers.Clear();
                RemoveRegion();
                DrawPin(region);
                DrawRegion(region);
            });
        }

        private void RemoveRegion()
        {
            foreach (var circle in _circles)
            {
                circle.Remove();
            }

            _circles.Clear();
        }

        private void DrawRegion(Region region)
        {
            using var latlng = GetCenter(region);
            using var circleOptions = new CircleOptions();
            circleOptions.InvokeCenter(latlng);
            circleOptions.InvokeRadius(region.Radius);
            // Packs an ARGB colour with alpha 102 of 255 (40% opacity), full red and no green or
            // blue. The stroke uses the same value at zero width, so only the fill shows.
            circleOptions.InvokeFillColor(102 << 24 | (255 << 16) | (0 << 8) | 0);
            circleOptions.InvokeStrokeColor(102 << 24 | (255 << 16) | (0 << 8) | 0);
            circleOptions.InvokeStrokeWidth(0.0f);

            var circle = NativeMap.AddCircle(circleOptions);

            _circles.Add(circle);
        }

        private void DrawPin(Region region)
        {
            using var latlng = GetCenter(region);
            using var markerOptions = new MarkerOptions();
            markerOptions.SetTitle(region.PinLabel);
            markerOptions.SetPosition(latlng);

            var marker = NativeMap.AddMarker(markerOptions);

            _markers.Add(marker);
        }
    }
}
