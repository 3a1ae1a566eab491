/*
 * Provides BLE scanning on top of Android's LE scanner; the other members of the interface return
 * fixed or empty results. Scan either starts the native scan or, when the oldest recorded start is
 * under 30 seconds old, defers the start with a timer, and returns ScanSubject. The nested scan
 * callback turns each native result into a peripheral plus advertisement data and pushes it onto
 * ScanSubject. A native failure or a missing scanner errors the current subject and swaps in a
 * fresh one, so later subscribers get a live subject. IsScanning is shared by Scan, StartScan,
 * StopScan and the callback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using TalviRa.App.Droid.Services.Bluetooth;
using TalviRa.BluetoothSDK.Exceptions;
using Shiny.BluetoothLE;
using ScanResult = Shiny.BluetoothLE.ScanResult;
using Timer = System.Threading.Timer;

namespace TalviRa.App.Droid.Services
{
    public class AndroidBluetoothService : IBleManager
    {
        private readonly ILogger _logger;
        private readonly BluetoothScanCallback _scanCallback;
        /// <summary>
        /// Each StartScan marks it, and Scan reads its Oldest value to decide whether a new start
        /// must wait.
        /// </summary>
        private readonly ScanTracker _scanTracker;
        /// <summary>
        /// The pending deferred start set by Scan; disposing it cancels that start.
        /// </summary>
        private IDisposable? _scanLimitTimer;
        /// <summary>
        /// The callback reads this property for each result, so after a swap, results go to the new
        /// subject.
        /// </summary>
        internal Subject<ScanResult> ScanSubject { get; private set; } = new Subject<ScanResult>();

        public AndroidBluetoothService()
        {
            _logger = MainApp.Resolve<ILogger>();
            _scanCallback = new BluetoothScanCallback(_logger, this);
            _scanTracker = new ScanTracker(5);
        }

        /// <summary>
        /// A missing adapter maps to NotSupported; otherwise the adapter's state is converted.
        /// </summary>
        public Shiny.AccessState Status => BluetoothAdapter.DefaultAdapter?.State.FromNative() ?? Shiny.AccessState.NotSupported;

        /// <summary>
        /// This and GetKnownPeripheral return empty observables that complete at once with no
        /// value; no peripherals are looked up.
        /// </summary>
        public IObservable<IEnumerable<IPeripheral>> GetConnectedPeripherals(Guid? serviceUuid = null)
        {
            return Observable.Empty<IEnumerable<IPeripheral>>();
        }

        public IObservable<IPeripheral> GetKnownPeripheral(Guid peripheralId)
        {
            return Observable.Empty<IPeripheral>();
        }

        /// <summary>
        /// Access is reported as Available without asking the user or checking permissions.
        /// </summary>
        public IObservable<Shiny.AccessState> RequestAccess()
        {
            return Observable.Return(Shiny.AccessState.Available);
        }

        public bool IsScanning { get; private set; }

        public IObservable<ScanResult> Scan(ScanConfig config = null)
        {
            _logger.Verbose("Making ready to start scan");
            // A second call while scanning shares the running scan instead of restarting it.
            if (IsScanning)
            {
                return ScanSubject;
            }

            // If the oldest marked start is under 30 seconds old, the start waits. For example,
            // with the oldest start at 10:00:00 and now at 10:00:20, the gap is 20 s, so the start
            // is scheduled for 10:00:30.
            if (DateTime.Now - _scanTracker.Oldest < TimeSpan.FromSeconds(30))
            {
                _logger.Warn("Android scan limit hit. Must wait for next scan");

                // Disposing the previous timer keeps at most one deferred start pending.
                _scanLimitTimer?.Dispose();

                // The timer fires at an absolute time. StopScan runs first and clears IsScanning
                // and any native scan, so StartScan's guard lets the restart through.
                _scanLimitTimer = Observable.Timer(_scanTracker.Oldest + TimeSpan.FromSeconds(30))
                    .Subscribe((_) =>
                    {
                        StopScan();
                        StartScan();
                    });
            }
            else
            {
                StartScan();
            }

            // Callers get whichever subject is current after the start attempt; results of a
            // deferred start arrive on it later.
            return ScanSubject;
        }

        public void StopScan()
        {
            // IsScanning is cleared even when there is no adapter or scanner to stop.
            BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner?.StopScan(_scanCallback);
            IsScanning = false;
        }

        public IObservable<Shiny.AccessState> WhenStatusChanged()
            => Observable.Empty<Shiny.AccessState>();

        private void StartScan()
        {
            if (IsScanning)
            {
                return;
            }
            _logger.Verbose("Starting scan");

            // The start is marked before the scanner is checked, so a failed start still counts
            // toward the 30-second wait.
            _scanTracker.Mark();
            IsScanning = true;

            var bluetoothLeScanner = BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner;
            if (bluetoothLeScanner == null)
            {
                // The error ends ScanSubject for its current subscribers; later scans start afresh
                // on a new subject.
                IsScanning = false;
                var failed = ScanSubject;
                ScanSubject = new Subject<ScanResult>();
                failed.OnError(new BleScanException(BleScanException.ScanError.BluetoothDisabled));
                return;
            }


            // The scan uses no filters and balanced mode; results and failures come back through
            // _scanCallback.
            bluetoothLeScanner.StartScan(null, new ScanSettings.Builder()?.SetScanMode(ScanMode.Balanced)?.Build(), _scanCallback);
        }

        private class BluetoothScanCallback : ScanCallback
        {
            private readonly ILogger _logger;
            private readonly AndroidBluetoothService _service;
            /// <summary>
            /// The dictionary is keyed by device address and never cleared, so a device keeps one
            /// AndroidPeripheral across scans.
            /// </summary>
            private readonly ConcurrentDictionary<string, AndroidPeripheral> _peripherals = new ConcurrentDictionary<string, AndroidPeripheral>();
            private Task _handled = Task.CompletedTask;

            public BluetoothScanCallback(ILogger logger, AndroidBluetoothService service)
            {
                _logger = logger;
                _service = service;
            }

            /// <summary>
            /// Results are handled off the binder thread, each after the one before, so ScanSubject's
            /// observers get them one at a time. Devices that have no address or no manufacturer
            /// data are ignored.
            /// </summary>
            public override void OnScanResult(ScanCallbackType callbackType, Android.Bluetooth.LE.ScanResult result)
            {
                base.OnScanResult(callbackType, result);

                // The lock makes extending the continuation chain atomic when results arrive on
                // several threads. ContinueWith also runs after a faulted step, so one failing
                // result does not stop later ones.
                lock (_peripherals) _handled = _handled.ContinueWith(_ =>
                {
                    if (result?.Device?.Address == null)
                    {
                        return;
                    }

                    if (result.ScanRecord?.ManufacturerSpecificData == null)
                    {
                        return;
                    }

                    AndroidPeripheral peripheral;
                    if (_peripherals.ContainsKey(result.Device.Address))
                    {
                        peripheral = _peripherals[result.Device.Address];
                        // A known device gets its new RSSI on its own RssiSubject; a new device
                        // carries it only in the ScanResult below.
                        peripheral.RssiSubject.OnNext(result.Rssi);
                    }
                    else
                    {
                        peripheral = new AndroidPeripheral(result.Device);
                        _peripherals[result.Device.Address] = peripheral;
                    }

                    _service.ScanSubject.OnNext(new ScanResult(peripheral, result.Rssi, new AndroidAdvertisementData(result)));
                });
            }

            public override void OnScanFailed(ScanFailure errorCode)
            {
                base.OnScanFailed(errorCode);
                _logger.Warn($"Scan failed. Error: '{errorCode}'");
                // A scan failure ends ScanSubject for its current subscribers; later scans start
                // afresh on a new subject.
                _service.IsScanning = false;
                var failed = _service.ScanSubject;
                _service.ScanSubject = new Subject<ScanResult>();
                failed.OnError(new BleScanException((int)errorCode));
            }
        }

        [BroadcastReceiver(Enabled = true)]
        [IntentFilter(
            new[]
            {
                BluetoothAdapter.ActionConnectionStateChanged, BluetoothAdapter.ActionStateChanged,
                BluetoothAdapter.ActionScanModeChanged, BluetoothAdapter.ActionDiscoveryFinished,
                BluetoothAdapter.ActionDiscoveryStarted
            }
        )]
        private class BluetoothAdapterCallbacks : BroadcastReceiver
        {
            private ILogger _logger;

            public override void OnReceive(Context context, Intent intent)
            {
                // Android creates the receiver itself, so the logger is resolved on the first
                // broadcast and then reused.
                _logger ??= MainApp.Resolve<ILogger>();

                // Broadcasts are only logged; adapter state changes do not reach Status or
                // WhenStatusChanged.
                var action = intent?.Action;
                _logger.Debug($"Received {action}");
            }
        }
    }
}
