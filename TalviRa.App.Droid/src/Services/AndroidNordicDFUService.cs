/*
 * Runs a Nordic DFU firmware update on Android for a scanned peripheral. Update returns a cold
 * observable. Each subscription builds a DfuServiceInitiator for the device's address with the
 * given or default zip file, registers a logging progress listener, creates the DFU notification
 * channel and starts the update in DfuService. Disposing the subscription releases the initiator,
 * unregisters and releases the listener, and releases the controller. ProgressListener writes the
 * update's events to the log.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalviRa.App.Models;
using TalviRa.App.Services;
using Java.Lang;
using Laerdal.Xamarin.Dfu.Android;
using Plugin.CurrentActivity;
using Shiny.BluetoothLE;
using Exception = System.Exception;

namespace TalviRa.App.Droid.Services
{
    public class AndroidNordicDFUService : AbstractNordicDFUService
    {
        public AndroidNordicDFUService(ILogger logger) : base(logger)
        {
        }

        public override IObservable<DFUStatus> Update(IPeripheral peripheral, string? filename = null)
        {
            return Observable.Create<DFUStatus>(obs =>
            {
                // A null filename falls back to the base class's default file location.
                filename ??= GetDefaultFileLocation();

                // Requires the app's AndroidPeripheral. Any other IPeripheral fails here with a
                // null dereference.
                var deviceAddress = (peripheral as Bluetooth.AndroidPeripheral)!.Native.Address;

                // The bond is kept and the prepare-data-object delay is set to 300 as given; the
                // zip at filename is the firmware that gets sent.
                var starter = new DfuServiceInitiator(deviceAddress)
                    .SetDeviceName(peripheral.Name)
                    .SetKeepBond(true)
                    .SetPrepareDataObjectDelay(300)
                    .SetZip(filename);

                var listener = new ProgressListener(Logger);
                // The listener is registered before the update starts, so even the earliest events
                // are logged.
                DfuServiceListenerHelper.RegisterProgressListener(CrossCurrentActivity.Current.AppContext, listener);

                DfuServiceInitiator.CreateDfuNotificationChannel(CrossCurrentActivity.Current.AppContext);

                // The update runs in the app's DfuService, whose notification taps open
                // NotificationActivity.
                var controller = starter.Start(CrossCurrentActivity.Current.AppContext, Class.FromType(typeof(DfuService)));

                return Disposable.Create(() =>
                {
                    starter.Dispose();
                    DfuServiceListenerHelper.UnregisterProgressListener(CrossCurrentActivity.Current.AppContext, listener);
                    listener.Dispose();
                    controller.Dispose();
                });
            });
        }

        /// <summary>
        /// Logs connection, process start, completion and progress, each with the device address,
        /// then passes on to the adapter's base handling.
        /// </summary>
        private class ProgressListener : DfuProgressListenerAdapter
        {
            private readonly ILogger _logger;

            public ProgressListener(ILogger logger)
            {
                _logger = logger;
            }

            public override void OnDeviceConnected(string deviceAddress)
            {
                _logger.Debug($"{deviceAddress} Device connected");
                base.OnDeviceConnected(deviceAddress);
            }

            public override void OnDfuProcessStarted(string deviceAddress)
            {
                _logger.Debug($"{deviceAddress} DFU process started");
                base.OnDfuProcessStarted(deviceAddress);
            }

            public override void OnDfuCompleted(string deviceAddress)
            {
                _logger.Debug($"{deviceAddress} DFU completed");
                base.OnDfuCompleted(deviceAddress);
            }

            public override void OnProgressChanged(string deviceAddress, int percent, float speed, float avgSpeed, int currentPart,
                int partsTotal)
            {
                _logger.Debug($"{deviceAddress}: Proress {percent} \tSpeed {speed}");
                base.OnProgressChanged(deviceAddress, percent, speed, avgSpeed, currentPart, partsTotal);
            }
        }
    }
}
