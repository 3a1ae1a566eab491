using Prism;
using Prism.Ioc;
using Shiny;
using TalviRa.App.Abstractions;
using TalviRa.App.Resources;
using TalviRa.App.Services;
using TalviRa.App.Utils.Mocks;
using TalviRa.BluetoothSDK;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;

namespace TalviRa.App
{
    /// <summary>
    /// The shared Forms application. It registers the services the head and the SDK resolve,
    /// applies the theme, makes the app's key pair and starts the Bluetooth scan. It has no pages.
    /// </summary>
    public class MainApp : PrismApplication
    {
        public MainApp(IPlatformInitializer initializer) : base(initializer)
        {
        }

        /// <summary>
        /// Reads the one container that Shiny and Prism share.
        /// </summary>
        public static T Resolve<T>() => ShinyHost.Resolve<T>();

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IStorage, MockStorage>();
            containerRegistry.RegisterSingleton<IApplicationKeys, ApplicationKeys>();
            containerRegistry.RegisterSingleton<IEncryptor, Encryptor>();
            containerRegistry.RegisterSingleton<IBluetoothService, BluetoothService>();
            containerRegistry.RegisterSingleton<IBleCommandFactory, BleCommandFactory>();
            containerRegistry.RegisterSingleton<IPushMessageService, PushMessageService>();

            // The SDK resolves what it needs through this; a type nobody registered (the message
            // relay, which callers hand in themselves) comes back as null.
            BluetoothService.SetResolver(type => ShinyHost.Provider.GetService(type));
        }

        /// <summary>
        /// Each lock the scan finds is logged once, when it is first seen.
        /// </summary>
        protected override void OnInitialized()
        {
            ThemeHelper.ChangeTheme(ThemeHelper.CurrentTheme, true);
            Resolve<IApplicationKeys>().GenerateKeys();

            var logger = Resolve<ILogger>();
            var bluetoothService = Resolve<IBluetoothService>();
            bluetoothService.DeviceDiscovered += (sender, args) => logger.Info($"Found lock {args.Device.ManufacturerID}");
            bluetoothService.DeviceNeedingSetup += (sender, args) => logger.Info($"Lock {args.Device.ManufacturerID} needs setup");
            bluetoothService.StartScan();
        }
    }
}
