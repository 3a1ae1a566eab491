/*
 * Android application entry point that starts Shiny with FridayShinyStartup and registers
 * GeofenceService as the geofence delegate.
 */
using Android.App;
using Android.Runtime;
using TalviRa.App.Abstractions;
using Microsoft.Extensions.DependencyInjection;
using Shiny;
using System;
namespace TalviRa.App.Droid
{
    [Application(Debuggable = false)]
    public class MainApplication : ShinyAndroidApplication<FridayShinyStartup>
    {
        /// <summary>
        /// The Android runtime needs this constructor to wrap the native object; it only forwards
        /// the handle.
        /// </summary>
        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnBuildApplication(IServiceCollection services)
        {
            services.UseGeofencing<GeofenceService>();
        }
    }
}
