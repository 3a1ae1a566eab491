/*
 * Android entry activity that starts a Xamarin.Forms app built on Prism. A static logger writes to
 * the Android log and to a logs directory. OnCreate initializes Essentials, the current-activity
 * plugin, Forms and Maps in that order, checks Play Services, and then loads MainApp. MainApp
 * receives an AndroidInitializer, which registers the Android service implementations in the Prism
 * container. Permission results are passed on to both Essentials and Shiny.
 */
using System;
using Serilog;
using Serilog.Events;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.OS;
using TalviRa.App.Abstractions;
using TalviRa.App.Resources;
using TalviRa.App.Services;
using Plugin.CurrentActivity;
using Prism;
using Prism.Ioc;
using Shiny;
using Xamarin.Forms;
using Xamarin.Essentials;
using Application = Android.App.Application;
using FormsAppCompatActivity = Xamarin.Forms.Platform.Android.FormsAppCompatActivity;

namespace TalviRa.App.Droid
{
    /// <summary>
    /// SingleTask keeps one instance of this activity. Listing UiMode, orientation and screen size
    /// here means those changes call OnConfigurationChanged instead of recreating the activity.
    /// </summary>
    [Activity(Label = "TalviRa", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode, LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Static so it exists before OnCreate runs. AndroidInitializer registers this same
        /// instance, so injected code and this activity log through one object.
        /// </summary>
        internal static ILogger Logger { get; } =
          new LoggerService(
              Configuration.LogsDirectory,
              new LoggerConfiguration().WriteTo.AndroidLog(LogEventLevel.Debug, "[{Level}] {Message:l} {Exception:l}")
                  .Enrich.WithProperty("SourceContext", "Friday"));

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Both Essentials and Shiny may have permission requests waiting, so each gets every
            // result.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            AndroidShinyHost.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            // Because UiMode changes do not recreate the activity, a dark or light mode switch
            // lands here, and the current theme is applied again.
            ThemeHelper.ChangeTheme(ThemeHelper.CurrentTheme, true);
            base.OnConfigurationChanged(newConfig);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            //TabLayoutResource and ToolbarResource needs to set BEFORE call base.OnCreate(savedInstanceState);
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            // xamarin.essentials
            Platform.Init(this, savedInstanceState);

            //current activity
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            //forms
            Forms.Init(this, savedInstanceState);

            // xamarin.forms.maps
            Xamarin.FormsMaps.Init(this, savedInstanceState);
            // The return value is not used, so a missing Play Services only produces a warning and
            // startup goes on.
            IsPlayServicesAvailable();

            try
            {
                // If building or loading the app throws, the exception is reported to the logger
                // instead of leaving OnCreate.
                LoadApplication(new MainApp(new AndroidInitializer()));
            }
            catch (Exception ex)
            {
                Logger.Report(ex);
            }
        }
        /// <summary>
        /// Returns true only for ConnectionResult.Success. For any other code it logs the readable
        /// error text and returns false.
        /// </summary>
        bool IsPlayServicesAvailable()
        {
            var googleApiAvailability = Android.Gms.Common.GoogleApiAvailability.Instance;
            int resultCode = googleApiAvailability.IsGooglePlayServicesAvailable(this);

            //Google Play Services is available.
            if (resultCode == Android.Gms.Common.ConnectionResult.Success)
            {
                return true;
            }
            else
            {
                Logger.Warn("Google Play Services is unavailable. Error: " + googleApiAvailability.GetErrorString(resultCode));
                return false;
            }
        }

    }

    /// <summary>
    /// Prism calls RegisterTypes so shared code can resolve its interfaces to these Android types.
    /// </summary>
    class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {

            containerRegistry.RegisterInstance(MainActivity.Logger);
            // One notification service object is created here and returned on every resolve.
            containerRegistry.RegisterInstance<INotificationService>(new Droid.Services.AndroidNotificationService());
            containerRegistry.Register<IContactService, Droid.Services.ContactService>();
            containerRegistry.Register<IDeviceInfoService, Droid.Services.AndroidDeviceInfoService>();
            containerRegistry.Register<IEnvironment, Droid.Services.Environment>();
            // A single GeofenceService serves both interfaces, so Shiny's geofence callbacks reach
            // the same object the app resolves.
            containerRegistry.RegisterManySingleton<GeofenceService>(typeof(IGeofenceService), typeof(Shiny.Locations.IGeofenceDelegate));
            containerRegistry.Register<INordicDFUService, Services.AndroidNordicDFUService>();
            containerRegistry.Register<IdentityModel.OidcClient.Browser.IBrowser, Droid.Services.CustomTabsBrowser>();
            containerRegistry.Register<Droid.Services.AndroidPushMessageService>();
            containerRegistry.RegisterSingleton<Shiny.BluetoothLE.IBleManager,Services.AndroidBluetoothService>();

        }
    }

}
