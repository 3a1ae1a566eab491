// Stand-in for Google Play services (Xamarin.GooglePlayServices.Base and .Maps): the availability
// check, and a Google map that keeps the markers and circles drawn on it and prints each change.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Views;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// Play services come with this host: the maps below are its own.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        /// <summary>
        /// Only codes 0 and 1 have names here. The real library names many more, and this stub
        /// reports those as UNKNOWN_ERROR_CODE(n).
        /// </summary>
        public string GetErrorString(int errorCode) => errorCode switch
        {
            ConnectionResult.Success => "SUCCESS",
            ConnectionResult.ServiceMissing => "SERVICE_MISSING",
            _ => $"UNKNOWN_ERROR_CODE({errorCode})"
        };
    }
}

namespace Android.Gms.Maps
{
    /// <summary>
    /// A map: what is drawn on it stays in Markers and Circles until removed.
    /// </summary>
    public sealed class GoogleMap : Java.Lang.Object
    {
        readonly List<Marker> _markers = new List<Marker>();
        readonly List<Circle> _circles = new List<Circle>();

        /// <summary>
        /// Markers and Circles, and the console lines below, belong to this stub only: the real
        /// GoogleMap exposes no list of what is drawn. Each getter returns a copy taken under the
        /// lock.
        /// </summary>
        public IReadOnlyList<Marker> Markers
        {
            get
            {
                lock (_markers)
                    return _markers.ToList();
            }
        }

        public IReadOnlyList<Circle> Circles
        {
            get
            {
                lock (_circles)
                    return _circles.ToList();
            }
        }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options.Title, options.Position);
            lock (_markers)
                _markers.Add(marker);
            Console.WriteLine($"[Android] map: pin '{marker.Title}' at {marker.Position}");
            return marker;
        }

        public Circle AddCircle(CircleOptions options)
        {
            var circle = new Circle(this, options);
            lock (_circles)
                _circles.Add(circle);
            Console.WriteLine($"[Android] map: circle at {circle.Center}, radius {circle.Radius} m");
            return circle;
        }

        internal void Remove(Marker marker)
        {
            lock (_markers)
                _markers.Remove(marker);
            Console.WriteLine($"[Android] map: pin '{marker.Title}' removed");
        }

        internal void Remove(Circle circle)
        {
            lock (_circles)
                _circles.Remove(circle);
            Console.WriteLine($"[Android] map: circle at {circle.Center} removed");
        }
    }

    /// <summary>
    /// The view that shows a GoogleMap.
    /// </summary>
    public class MapView : View
    {
        public MapView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The map exists from construction. The real MapView has no Map property and hands out its
        /// map through GetMapAsync once its lifecycle calls are forwarded.
        /// </summary>
        public GoogleMap Map { get; } = new GoogleMap();
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Values are stored as given. The real LatLng clamps latitude to -90..90 and wraps
        /// longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString() => $"({Latitude}, {Longitude})";
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        internal string Title { get; private set; }
        internal LatLng Position { get; private set; }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }
    }

    public sealed class CircleOptions : Java.Lang.Object
    {
        internal LatLng Center { get; private set; }
        internal double Radius { get; private set; }
        internal int FillColor { get; private set; }
        internal int StrokeColor { get; private set; }
        internal float StrokeWidth { get; private set; }

        public CircleOptions InvokeCenter(LatLng center)
        {
            Center = center;
            return this;
        }

        public CircleOptions InvokeRadius(double radius)
        {
            Radius = radius;
            return this;
        }

        public CircleOptions InvokeFillColor(int color)
        {
            FillColor = color;
            return this;
        }

        public CircleOptions InvokeStrokeColor(int color)
        {
            StrokeColor = color;
            return this;
        }

        public CircleOptions InvokeStrokeWidth(float width)
        {
            StrokeWidth = width;
            return this;
        }
    }

    /// <summary>
    /// A pin on a map.
    /// </summary>
    public sealed class Marker : Java.Lang.Object
    {
        readonly Maps.GoogleMap _map;

        internal Marker(Maps.GoogleMap map, string title, LatLng position)
        {
            _map = map;
            Title = title;
            Position = position;
        }

        public string Title { get; }
        public LatLng Position { get; }

        public void Remove() => _map.Remove(this);
    }

    /// <summary>
    /// A filled circle on a map, in metres around its centre.
    /// </summary>
    public sealed class Circle : Java.Lang.Object
    {
        readonly Maps.GoogleMap _map;
        double _radius;

        internal Circle(Maps.GoogleMap map, CircleOptions options)
        {
            _map = map;
            Center = options.Center;
            _radius = options.Radius;
            FillColor = options.FillColor;
            StrokeColor = options.StrokeColor;
            StrokeWidth = options.StrokeWidth;
        }

        public LatLng Center { get; }
        public int FillColor { get; }
        public int StrokeColor { get; }
        public float StrokeWidth { get; }

        public double Radius
        {
            get => _radius;
            set
            {
                _radius = value;
                Console.WriteLine($"[Android] map: circle at {Center}, radius {value} m");
            }
        }

        public void Remove() => _map.Remove(this);
    }
}
