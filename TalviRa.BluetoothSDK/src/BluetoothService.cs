/*
 * Finds Bluetooth LE peripherals whose advertisement carries the Friday company id, wraps each in
 * a BluetoothDevice and tracks them in a concurrent map keyed by peripheral UUID. Scan results
 * from Shiny's central manager flow into OnScanResult, which refreshes a device it has seen
 * before. On first sight it registers the device, stores its manufacturer-id-to-UUID mapping,
 * hooks its events and raises DeviceDiscovered. A 3-second timer restarts a scan that has produced
 * no advertisement, and scanning also restarts once every known device is disconnected.
 * GetKnownDevice reads the stored mapping back to recover a peripheral without scanning. Resolve
 * works only after SetResolver has been called.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Timers;
using TalviRa.Abstractions;
using TalviRa.Abstractions.Exceptions;
using TalviRa.App.Abstractions;
using TalviRa.BluetoothSDK.Models;
using TalviRa.Messages.Abstractions;
using Newtonsoft.Json;
using Shiny.BluetoothLE;

namespace TalviRa.BluetoothSDK
{
    public class BluetoothService : IBluetoothService, IDisposable
    {
        /// <summary>
        /// IsFridayDevice compares this against each advertisement's manufacturer data, and it is
        /// used to build advertisement data for devices recovered from storage.
        /// </summary>
        private const ushort FridayCompanyId = 0x041A;

        /// <summary>
        /// Static, so all instances share it; Resolve throws until SetResolver assigns it.
        /// </summary>
        private static Func<Type, object> _resolver;

        private readonly IApplicationKeys _applicationKeys;
        private readonly IBleManager _bleManager = Shiny.ShinyBLE.Central;
        /// <summary>
        /// Presence of a UUID here decides whether a scan result is a first discovery or a refresh;
        /// the time is updated on each later sighting.
        /// </summary>
        private readonly IDictionary<Guid, DateTime> _discovered = new Dictionary<Guid, DateTime>();
        /// <summary>
        /// Keyed by peripheral UUID; IsConnected, both GetBluetoothDevice overloads and the
        /// state-change handler all look devices up here.
        /// </summary>
        private readonly IDictionary<Guid, BluetoothDevice> _fridayDevices = new ConcurrentDictionary<Guid, BluetoothDevice>();
        private readonly IEncryptor _encryptor;
        private readonly IStorage _storage;
        /// <summary>
        /// Every scan result sets this and each StartScan clears it; the scan timer's handler reads
        /// it.
        /// </summary>
        private bool _receivedAdvertisement;
        private Timer _scanTimer;
        private readonly IDisposable _statusObserver;

        public ISet<IBluetoothDevice> KnownDevices { get; } = new HashSet<IBluetoothDevice>();

        public BluetoothService(ILogger logger, IApplicationKeys applicationKeys, IEncryptor encryptor, IStorage storage)
        {
            Logger = logger;
            _applicationKeys = applicationKeys;
            _encryptor = encryptor;
            _storage = storage;

            // The subscription is kept so Dispose can end it.
            _statusObserver = _bleManager.WhenStatusChanged().Subscribe(state =>
            {
                Logger.Info($"Bluetooth state changed: {state}");
                // workaround since BLE state event doesn't trigger on connection drop
                if (state != Shiny.AccessState.Available)
                {
                    // Any state other than Available marks every tracked device unreachable.
                    foreach (var device in _fridayDevices.Values)
                        device.IsReachable = false;
                }
            });
        }

        ~BluetoothService()
        {
            Dispose(false);
        }

        public event EventHandler<BluetoothDeviceEventArgs> DeviceNeedingSetup;
        public event EventHandler<BluetoothDeviceEventArgs> DeviceDiscovered;

        protected ILogger Logger { get; }

        public IBleManager Manager => _bleManager;

        /// <summary>
        /// Each subscription attaches its own handler to DeviceDiscovered; devices in setup mode
        /// are filtered out, so they reach only DeviceNeedingSetup listeners.
        /// </summary>
        public IObservable<IBluetoothDevice> WhenDeviceDiscovered =>
            Observable.FromEventPattern<BluetoothDeviceEventArgs>(h => DeviceDiscovered += h, h => DeviceDiscovered -= h)
                .Select(e => e.EventArgs.Device)
                .Where(device => !device.IsInSetupMode);

        /// <summary>
        /// The resolver's result is cast to T, so an object of another type raises
        /// InvalidCastException.
        /// </summary>
        public static T Resolve<T>()
        {
            if (_resolver != null) return (T)_resolver(typeof(T));
            throw new Exception("SetResolver must be called on BluetoothService");
        }

        public static void SetResolver(Func<Type, object> resolver)
        {
            _resolver = resolver;
        }

        public bool IsConnected(Guid id)
        {
            // An unknown id or a device without a peripheral yields false rather than throwing,
            // because null == true is false.
            return GetBluetoothDevice(id)?.Peripheral?.IsConnected() == true;
        }

        public virtual Task StartScan()
        {
            Logger.Verbose($"Starting Bluetooth scan. BLE state: '{_bleManager.Status}'");

            // Ensure there are no dangling device connections. Otherwise it could prevent advertisement scanning
            _bleManager.GetConnectedPeripherals().Subscribe(peripherals =>
            {
                // Only connected peripherals named with "Friday" that this service does not track
                // are cancelled; tracked devices keep their connections.
                foreach (var peripheral in peripherals.Where(x => x.Name?.Contains("Friday") == true && !_fridayDevices.ContainsKey(x.Uuid)))
                {
                    Logger.Warn("Canceling connection for " + peripheral.Name);
                    peripheral.CancelConnection();
                }
            });
                
            // An active scan is stopped first so the Scan subscription below starts a fresh one.
            if (_bleManager.IsScanning)
                _bleManager.StopScan();

            _bleManager.Scan().Subscribe(
                OnScanResult,
                ex => { Logger.Debug("Scan error " + ex.Message); },
                () => { Logger.Verbose("Scan completed"); });

            // Unhooks itself on first run, so each timer causes at most one restart; the restarted
            // StartScan then installs a new timer for the next check.
            void ScanTimer_Elapsed(object sender, ElapsedEventArgs e)
            {
                if (sender is Timer timer)
                    timer.Elapsed -= ScanTimer_Elapsed;

                if (!_receivedAdvertisement)
                {
                    Logger.Warn($"No advertisement has been received after scan was started. Restarting scan {_bleManager.IsScanning}");
                    StartScan();
                }
            }

            // Cleared before the timer starts so only advertisements after this point count; if
            // 3000 ms pass with none, StartScan runs again, repeating every 3 s until a result
            // arrives.
            _receivedAdvertisement = false;
            _scanTimer?.Dispose();
            _scanTimer = new Timer
            {
                Enabled = true,
                Interval = 3000
            };
            _scanTimer.Elapsed += ScanTimer_Elapsed;

            return Task.CompletedTask;
        }

        public void StopScan()
        {
            // Does nothing when the manager reports no scan running.
            if (!_bleManager.IsScanning)
                return;

            Logger.Verbose("Stopping Bluetooth scan");
            _bleManager.StopScan();
            Logger.Debug($"Is still scanning: {_bleManager.IsScanning}");
        }

        public void ResetDevices()
        {
            // Only devices already tracked by a scan have their command queues reset.
            foreach (var device in _fridayDevices.Values)
                device.ResetCommandQueue();
        }

        public IBluetoothDevice GetBluetoothDevice(string manufacturerID)
        {
            // Case-insensitive match against tracked devices only; on a miss the log lists the
            // manufacturer ids in KnownDevices.
            var foundDevice = _fridayDevices.Values.FirstOrDefault(device => device.ManufacturerID.Equals(manufacturerID, StringComparison.InvariantCultureIgnoreCase));
            if (foundDevice == null)
            {
                Logger.Warn($"Device {manufacturerID} is not nearby. Found {KnownDevices.Count} devices:  [{string.Join(", ", KnownDevices.Select(x => x.ManufacturerID))}]");
                // A miss starts a scan, which is not awaited, and still returns null;
                // ScanForPeripheral relies on the DeviceDiscovered event that follows.
                StartScan();
            }

            return foundDevice;
        }

        /// <summary>
        /// Takes the device if it is already known, in setup mode or not; otherwise the scan that
        /// GetBluetoothDevice starts finds it. Emits the device once connected.
        /// </summary>
        public IObservable<IBluetoothDevice> ScanForPeripheral(string manufacturerID) =>
            Observable.FromEventPattern<BluetoothDeviceEventArgs>(h => DeviceDiscovered += h, h => DeviceDiscovered -= h)
                .Select(e => e.EventArgs.Device)
                .Merge(Observable.Defer(() => Observable.Return(GetBluetoothDevice(manufacturerID))))
                .Where(device => device != null && device.ManufacturerID.Equals(manufacturerID, StringComparison.InvariantCultureIgnoreCase))
                .Take(1)
                .SelectMany(device => device.ConnectWait());

        /// <summary>
        /// Peripherals whose name marks the Nordic DFU bootloader (e.g. "DfuTarg"), each once.
        /// </summary>
        public IObservable<IPeripheral> GetDFUs() =>
            _bleManager.Scan()
                .Select(result => result.Peripheral)
                .Where(peripheral => peripheral.Name?.Contains("dfu", StringComparison.OrdinalIgnoreCase) == true)
                .Distinct(peripheral => peripheral.Uuid);

        /// <summary>
        /// Emits the stored device once and completes. Otherwise it errors at the first failing
        /// step: nothing stored, manufacturer id absent from the map, or no peripheral returned by
        /// the manager.
        /// </summary>
        public IObservable<IBluetoothDevice> GetKnownDevice(string manufacturerId)
        {
            return Observable.Create<IBluetoothDevice>(async ob =>
            {
                var knownDevices = await _storage.Get(StorageKey.KnownDevices);
                if (knownDevices == null)
                {
                    ob.OnError(new GetKnownDeviceException(GetKnownDeviceException.Steps.NoDeviceStored));
                    return Disposable.Empty;
                }

                Guid deviceId;
                // The map is the JSON written by SaveManufacturerIdToDeviceIdMappings; lookup uses
                // the dictionary's default case-sensitive comparer, unlike the case-insensitive
                // match in GetBluetoothDevice.
                if (!JsonConvert.DeserializeObject<Dictionary<string, Guid>>(knownDevices).TryGetValue(manufacturerId, out deviceId))
                {
                    ob.OnError(new GetKnownDeviceException(GetKnownDeviceException.Steps.NoPeripheralForGivenManufacturerId));
                    return Disposable.Empty;
                }

                // Runs either at once or from the status callback, so the device can be emitted
                // after the outer lambda has returned its disposable.
                async void FindDevice()
                {
                    var peripheral = await _bleManager.GetKnownPeripheral(deviceId).FirstOrDefaultAsync();
                    if (peripheral == null)
                    {
                        ob.OnError(new GetKnownDeviceException(GetKnownDeviceException.Steps.DeviceNotFoundUsingKnownPeripheral));
                        return;
                    }
                    // A device the scan already tracks is handed back, with its handlers.
                    var knownDevice = _fridayDevices.ContainsKey(peripheral.Uuid) ? _fridayDevices[peripheral.Uuid] : new BluetoothDevice(Logger, _encryptor, peripheral, new AdvertisementData(FridayCompanyId, manufacturerId), this, _applicationKeys);
                    // The device is not added to _discovered here, so its next scan result takes
                    // the first-discovery path in OnScanResult, which hooks its handlers and
                    // raises DeviceDiscovered.
                    _fridayDevices[peripheral.Uuid] = knownDevice;
                    ob.OnNext(knownDevice);
                    ob.OnCompleted();
                }

                var dispose = new Action(() => { });
                // When the adapter is not yet Available, the lookup waits on the status stream;
                // disposing the returned handle ends that wait.
                if (_bleManager.Status == Shiny.AccessState.Available)
                {
                    FindDevice();
                }
                else
                {
                    // The lookup runs when the status changes to Available.
                    var statusChanged = _bleManager.WhenStatusChanged().Subscribe(s =>
                    {
                        Logger.Info("Status changed to: " + s);
                        if (s == Shiny.AccessState.Available)
                        {
                            FindDevice();
                        }
                    });
                    dispose = () => { statusChanged?.Dispose(); };
                }

                return Disposable.Create(dispose);
            });
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer is skipped because the explicit path has already released the timer
            // and the status subscription.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The timer and the status watch are released, only on the explicit Dispose path. The
        /// finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _scanTimer?.Dispose();
                _statusObserver?.Dispose();
            }
        }

        private static bool IsFridayDevice(IAdvertisementData data)
        {
            try
            {
                // Any exception while reading the advertisement is treated as not a Friday device.
                return data.ManufacturerData != null &&
                    data.ManufacturerData.CompanyId == FridayCompanyId;
            }
            catch
            {
                return false;
            }
        }

        private async void OnScanResult(ScanResult scanResult)
        {
            // Set before filtering, so any advertisement, Friday or not, satisfies the scan timer.
            _receivedAdvertisement = true;

            if (!IsFridayDevice(scanResult.AdvertisementData))
                return;

            var id = scanResult.Peripheral.Uuid;
            var advertisementData = new AdvertisementData(scanResult.AdvertisementData);
            // An already tracked device is reused, so its handlers, state and RSSI history carry
            // across advertisements.
            var device = _fridayDevices.ContainsKey(id) ? _fridayDevices[id] : new BluetoothDevice(Logger, _encryptor, scanResult.Peripheral, advertisementData, this, _applicationKeys);
            device.AdvertisementData = advertisementData;
            device.LastSeen = DateTime.Now;
            device.AddRssiMeasure(scanResult.Rssi);
            
            // On a repeat sighting only the time and peripheral handle are refreshed, and
            // registration is skipped.
            if (_discovered.ContainsKey(id))
            {
                _discovered[id] = DateTime.Now;
                device.Peripheral = scanResult.Peripheral;
                return;
            }

            // First sighting: record the UUID, add the device to KnownDevices, subscribe to it,
            // store the mapping, then raise events.
            _discovered.Add(id, DateTime.Now);
            KnownDevices.Add(device);

            device.PropertyChanged += Device_PropertyChanged;
            _fridayDevices[device.Id] = device;
            // Awaited before DeviceDiscovered fires, so the mapping is stored before subscribers
            // hear of the device; OnScanResult is async void, so the scan stream does not wait for
            // this.
            await SaveManufacturerIdToDeviceIdMappings(device, device.ManufacturerID);

            _fridayDevices[id] = device;
            device.OnDisconnect += Device_OnDisconnect;
            DeviceDiscovered?.Invoke(this, new BluetoothDeviceEventArgs(device));
            // A device first seen in setup mode raises no IsInSetupMode change, so it is reported here.
            if (device.IsInSetupMode) DeviceNeedingSetup?.Invoke(this, new BluetoothDeviceEventArgs(device));
        }

        private void Device_OnDisconnect(object sender, EventArgs e)
        {
            // ToList copies the set before All runs. Scanning restarts only when every known
            // device has no peripheral or is Disconnected, and an empty set also passes because
            // All is true on no items.
            if (KnownDevices.ToList().All(x => x.Peripheral == null || x.Peripheral.Status == Shiny.BluetoothLE.ConnectionState.Disconnected))
            {
                Logger.Verbose("All devices are disconnected. Start scan.");
                StartScan();
            }
            else
            {
                Logger.Debug("We are still connected to some device");
            }
        }

        /// <summary>
        /// Read-modify-write of one JSON object: load the map or start empty, set manufacturerId to
        /// device.Id, replacing any earlier UUID for that id, and store it. Example: stored {"A":
        /// g1} plus device "B" with g2 gives {"A": g1, "B": g2}.
        /// </summary>
        private async Task SaveManufacturerIdToDeviceIdMappings(BluetoothDevice device, string manufacturerId)
        {
            string persisted = await _storage.Get(StorageKey.KnownDevices);
            var map = persisted == null ? new Dictionary<string, Guid>() : JsonConvert.DeserializeObject<Dictionary<string, Guid>>(persisted);

            map[manufacturerId] = device.Id;
            await _storage.Store(StorageKey.KnownDevices, JsonConvert.SerializeObject(map));
        }

        private void Device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IBluetoothDevice device))
                return;

            switch (e.PropertyName)
            {
                case nameof(IBluetoothDevice.IsInSetupMode):
                    // Only a change into setup mode raises the event; leaving setup mode and
                    // changes to other properties are ignored.
                    if (device.IsInSetupMode) DeviceNeedingSetup?.Invoke(this, new BluetoothDeviceEventArgs(device));
                    break;
            }
        }

        private IBluetoothDevice GetBluetoothDevice(Guid id)
            => _fridayDevices.ContainsKey(id) ? _fridayDevices[id] : null;
    }
}
