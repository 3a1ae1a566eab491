// Stand-in for Shiny's core and Android hosting: AccessState, ShinyStartup, ShinyAndroidApplication, AndroidShinyHost, ShinyBLE, and the one service container (ShinyHost).
using System;
using Android.Content.PM;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Shiny.BluetoothLE;

namespace Shiny
{
    public enum AccessState
    {
        Unknown,
        NotSupported,
        Disabled,
        Available
    }

    /// <summary>
    /// The one container of the app: Shiny, Prism and the app register into Services; the provider
    /// is built once, on the first resolve, after which Services takes no more registrations.
    /// </summary>
    public static class ShinyHost
    {
        static readonly Lazy<IServiceProvider> LazyProvider = new Lazy<IServiceProvider>(() =>
        {
            ((ServiceCollection)Services).MakeReadOnly();
            return Services.BuildServiceProvider();
        });

        public static IServiceCollection Services { get; } = new ServiceCollection();

        public static IServiceProvider Provider => LazyProvider.Value;

        public static T Resolve<T>() => Provider.GetRequiredService<T>();

        public static object Resolve(Type serviceType) => Provider.GetRequiredService(serviceType);
    }

    public static class ShinyBLE
    {
        /// <summary>
        /// The Bluetooth manager registered in the container.
        /// </summary>
        public static IBleManager Central => ShinyHost.Resolve<IBleManager>();
    }

    public abstract class ShinyStartup
    {
        public abstract void ConfigureServices(IServiceCollection services);
    }

    /// <summary>
    /// The Android application that starts Shiny: on OnCreate the startup and then the app add
    /// their services to the container.
    /// </summary>
    public abstract class ShinyAndroidApplication<TStartup> : Android.App.Application where TStartup : ShinyStartup, new()
    {
        protected ShinyAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            new TStartup().ConfigureServices(ShinyHost.Services);
            OnBuildApplication(ShinyHost.Services);
        }

        protected virtual void OnBuildApplication(IServiceCollection services)
        {
        }
    }

    public static class AndroidShinyHost
    {
        /// <summary>
        /// Hands a permission result to a pending Shiny permission request; none are made here.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
