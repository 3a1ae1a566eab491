// Stand-in for Xamarin.Essentials' Android build: DeviceInfo, Platform, Permissions, ColorExtensions, MainThread and Location.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Content.PM;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;

        DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
        public override string ToString() => _name ?? "Unknown";
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            // Only this call sets CurrentActivity. The Essentials library also follows later
            // activities through lifecycle callbacks, which this stub does not do.
            CurrentActivity = activity;
        }

        /// <summary>
        /// Hands a permission result to a pending Essentials permission request; none are made here.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();
        }

        /// <summary>
        /// A permission backed by one Android runtime permission.
        /// </summary>
        public abstract class BasePlatformPermission : BasePermission
        {
            protected abstract string AndroidPermission { get; }

            /// <summary>
            /// This never throws. Essentials throws PermissionException when the permission is
            /// missing from the manifest, and this stub leaves that check out.
            /// </summary>
            public override Task<PermissionStatus> CheckStatusAsync()
                => Task.FromResult(Application.Context.CheckSelfPermission(AndroidPermission) == Permission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        public class ContactsRead : BasePlatformPermission
        {
            protected override string AndroidPermission => "android.permission.READ_CONTACTS";
        }
    }

    public static class ColorExtensions
    {
        public static Android.Graphics.Color ToPlatformColor(this System.Drawing.Color color)
            => new Android.Graphics.Color(color.R, color.G, color.B, color.A);
    }

    public static class MainThread
    {
        /// <summary>
        /// Runs the action now: the host has no separate UI thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
