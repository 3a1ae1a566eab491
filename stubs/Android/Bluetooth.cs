// Stand-in for Mono.Android's Android.Bluetooth (adapter, device, GATT client) over the simulated devices of the host (ISimulatedDevice).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Bluetooth.LE;
using Android.Content;
using Java.Util;

namespace Android.Bluetooth
{
    // stand-in: a remote BLE device the stand-in radio can reach (the simulated locks implement it)
    public interface ISimulatedDevice
    {
        string Address { get; }            // "AA:BB:CC:DD:EE:FF"
        string Name { get; }
        int Rssi { get; }
        ushort CompanyId { get; }          // 0x041A for locks
        byte[] ManufacturerData { get; }   // read on every scan result (after the company id)
        IReadOnlyDictionary<Guid, Guid[]> Services { get; }   // service uuid -> characteristic uuids
        void OnConnected(ISimulatedLink link);
        void OnDisconnected();             // the connection ended, whichever side ended it
        void OnWrite(Guid service, Guid characteristic, byte[] value);   // the app wrote a characteristic
    }

    public interface ISimulatedLink
    {
        void Notify(Guid service, Guid characteristic, byte[] value);   // reaches the app only after it enabled notifications (CCCD written)
        void Disconnect();                                               // the device drops the connection
    }

    public enum State
    {
        Disconnected = 0,
        Connected = 2,
        Disconnecting = 3,
        Off = 10,
        On = 12,
        TurningOff = 13
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3
    }

    /// <summary>
    /// GATT status codes; others arrive as plain numbers (19 = ended by the peer, 133 = GATT error).
    /// </summary>
    public enum GattStatus
    {
        Success = 0,
        Failure = 257
    }

    public enum BluetoothTransports
    {
        Le = 2
    }

    public enum GattWriteType
    {
        NoResponse = 1,
        Default = 2
    }

    [Flags]
    public enum GattProperty
    {
        Read = 0x02,
        WriteNoResponse = 0x04,
        Write = 0x08,
        Notify = 0x10
    }

    /// <summary>
    /// The phone's Bluetooth radio. It reaches the devices in SimulatedDevices, which the host fills
    /// before start.
    /// </summary>
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionConnectionStateChanged = "android.bluetooth.adapter.action.CONNECTION_STATE_CHANGED";
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ActionScanModeChanged = "android.bluetooth.adapter.action.SCAN_MODE_CHANGED";
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
        public const string ActionDiscoveryStarted = "android.bluetooth.adapter.action.DISCOVERY_STARTED";

        readonly ConditionalWeakTable<ISimulatedDevice, BluetoothDevice> _devices = new ConditionalWeakTable<ISimulatedDevice, BluetoothDevice>();

        BluetoothAdapter()
        {
        }

        /// <summary>
        /// The devices in range. Lock the list to change it while the app runs.
        /// </summary>
        public static List<ISimulatedDevice> SimulatedDevices { get; } = new List<ISimulatedDevice>();

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        /// <summary>
        /// Always reports On in this stub, whereas Android returns the adapter's actual state,
        /// which can be Off or TurningOff.
        /// </summary>
        public State State => State.On;

        public BluetoothLeScanner BluetoothLeScanner { get; } = new BluetoothLeScanner();

        internal static ISimulatedDevice[] InRange()
        {
            lock (SimulatedDevices)
                return SimulatedDevices.ToArray();
        }

        internal static bool IsInRange(ISimulatedDevice device)
        {
            lock (SimulatedDevices)
                return SimulatedDevices.Contains(device);
        }

        /// <summary>
        /// One BluetoothDevice per simulated device, so every scan result carries the same object.
        /// </summary>
        internal BluetoothDevice GetDevice(ISimulatedDevice device) => _devices.GetValue(device, d => new BluetoothDevice(d));
    }

    public sealed class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(ISimulatedDevice simulated)
        {
            Simulated = simulated;
        }

        internal ISimulatedDevice Simulated { get; }

        public string Address => Simulated.Address;

        public string Name => Simulated.Name;

        /// <summary>
        /// The context, autoConnect and transport arguments are ignored in this stub, which always
        /// makes one direct connection attempt. On Android, autoConnect true waits in the
        /// background until the device becomes available.
        /// </summary>
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback, BluetoothTransports transport)
        {
            var gatt = new BluetoothGatt(this, callback);
            gatt.Connect();
            return gatt;
        }

        public override string ToString() => Address;
    }

    /// <summary>
    /// The app's side of GATT callbacks; the radio calls them off the caller's thread, in order for
    /// each connection.
    /// </summary>
    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
        }

        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
        }

        public virtual void OnMtuChanged(BluetoothGatt gatt, int mtu, GattStatus status)
        {
        }

        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
        }

        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
        }

        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
        }
    }

    public class BluetoothGattService : Java.Lang.Object
    {
        internal BluetoothGattService(Guid id)
        {
            Id = id;
            Uuid = UUID.FromGuid(id);
        }

        internal Guid Id { get; }

        public UUID Uuid { get; }

        public IList<BluetoothGattCharacteristic> Characteristics { get; } = new List<BluetoothGattCharacteristic>();
    }

    public class BluetoothGattCharacteristic : Java.Lang.Object
    {
        byte[] _value;

        internal BluetoothGattCharacteristic(BluetoothGattService service, Guid id)
        {
            Service = service;
            Id = id;
            Uuid = UUID.FromGuid(id);
            // Every characteristic is given a client characteristic configuration descriptor here.
            // On Android, a characteristic has only the descriptors that the remote device
            // declares.
            Descriptors.Add(new BluetoothGattDescriptor(this, BluetoothGattDescriptor.ClientCharacteristicConfiguration));
        }

        internal Guid Id { get; }

        /// <summary>
        /// The app routes this characteristic's notifications to its callback.
        /// </summary>
        internal bool NotificationsRouted { get; set; }

        /// <summary>
        /// The app wrote the CCCD, so the device's notifications are sent.
        /// </summary>
        internal bool NotificationsEnabled { get; set; }

        public BluetoothGattService Service { get; }

        public UUID Uuid { get; }

        /// <summary>
        /// The same fixed set of properties is reported for every characteristic in this stub. On
        /// Android, the properties are read from the remote device's GATT table.
        /// </summary>
        public GattProperty Properties => GattProperty.Read | GattProperty.Write | GattProperty.WriteNoResponse | GattProperty.Notify;

        public IList<BluetoothGattDescriptor> Descriptors { get; } = new List<BluetoothGattDescriptor>();

        public GattWriteType WriteType { get; set; } = GattWriteType.Default;

        public byte[] GetValue() => _value;

        public bool SetValue(byte[] value)
        {
            _value = value;
            return true;
        }
    }

    public class BluetoothGattDescriptor : Java.Lang.Object
    {
        internal static readonly Guid ClientCharacteristicConfiguration = Guid.Parse("00002902-0000-1000-8000-00805f9b34fb");

        byte[] _value;

        internal BluetoothGattDescriptor(BluetoothGattCharacteristic characteristic, Guid id)
        {
            Characteristic = characteristic;
            Id = id;
            Uuid = UUID.FromGuid(id);
        }

        public static IList<byte> EnableNotificationValue => new byte[] { 0x01, 0x00 };

        internal Guid Id { get; }

        public BluetoothGattCharacteristic Characteristic { get; }

        public UUID Uuid { get; }

        public byte[] GetValue() => _value;

        public bool SetValue(byte[] value)
        {
            _value = value;
            return true;
        }
    }

    /// <summary>
    /// A GATT client connection to one simulated device. Requests return at once; their results
    /// and the device's notifications reach the callback on a queue of this connection.
    /// </summary>
    public sealed class BluetoothGatt : Java.Lang.Object
    {
        const int StatusPeerDisconnected = 19;
        const int StatusGattError = 133;
        const int StatusCodeSuccess = 0;
        const int StatusCodeDeviceNotConnected = 4;

        readonly object _lock = new object();
        readonly List<BluetoothGattService> _services = new List<BluetoothGattService>();
        volatile BluetoothGattCallback _callback;
        Task _tail = Task.CompletedTask;
        Link _link;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            Device = device;
            _callback = callback;
        }

        public BluetoothDevice Device { get; }

        public IList<BluetoothGattService> Services
        {
            get
            {
                lock (_lock)
                    return _services.ToList();
            }
        }

        ISimulatedDevice Simulated => Device.Simulated;

        bool IsConnected
        {
            get
            {
                lock (_lock)
                    return _link != null;
            }
        }

        internal void Connect() => Post(() =>
        {
            if (!BluetoothAdapter.IsInRange(Simulated))
            {
                // An unreachable device is reported here at once with status 133. Android reports
                // a failed direct connection only after its connection attempt gives up.
                _callback?.OnConnectionStateChange(this, (GattStatus)StatusGattError, ProfileState.Disconnected);
                return;
            }

            var link = new Link(this);
            lock (_lock)
                _link = link;
            Simulated.OnConnected(link);
            _callback?.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected);
        });

        public void Disconnect() => Post(() =>
        {
            if (EndLink(null))
                _callback?.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Disconnected);
        });

        /// <summary>
        /// Ends the connection, if any, and stops all callbacks, also those still queued.
        /// </summary>
        public void Close()
        {
            _callback = null;
            Post(() => EndLink(null));
        }

        public bool DiscoverServices()
        {
            if (!IsConnected)
                return false;

            Post(() =>
            {
                var services = Simulated.Services.Select(pair =>
                {
                    var service = new BluetoothGattService(pair.Key);
                    foreach (var characteristicId in pair.Value)
                        service.Characteristics.Add(new BluetoothGattCharacteristic(service, characteristicId));
                    return service;
                }).ToList();
                lock (_lock)
                {
                    if (_services.Count == 0)
                        _services.AddRange(services);
                }
                _callback?.OnServicesDiscovered(this, GattStatus.Success);
            });
            return true;
        }

        public bool RequestMtu(int mtu)
        {
            if (!IsConnected)
                return false;

            // The requested value, clamped to 23..517, is always reported as successful. On
            // Android, the reported MTU is the one negotiated with the peer and can be lower than
            // requested.
            Post(() => _callback?.OnMtuChanged(this, Math.Clamp(mtu, 23, 517), GattStatus.Success));
            return true;
        }

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            characteristic.NotificationsRouted = enable;
            return true;
        }

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            var link = CurrentLink();
            if (link == null)
                return false;

            var value = descriptor.GetValue()?.ToArray() ?? Array.Empty<byte>();
            Post(() =>
            {
                if (CurrentLink() != link)
                    return;
                if (descriptor.Id == BluetoothGattDescriptor.ClientCharacteristicConfiguration)
                    descriptor.Characteristic.NotificationsEnabled = value.Length > 0 && (value[0] & 0x03) != 0;
                _callback?.OnDescriptorWrite(this, descriptor, GattStatus.Success);
            });
            return true;
        }

        /// <summary>
        /// The characteristic's WriteType is ignored here, and so is the writeType argument of the
        /// API 33 form. On Android, the write type decides whether the peer acknowledges the write.
        /// </summary>
        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
            => Write(characteristic, characteristic.GetValue()?.ToArray() ?? Array.Empty<byte>());

        /// <summary>
        /// The API 33 form: returns a Bluetooth status code, 0 when the write was sent.
        /// </summary>
        public int WriteCharacteristic(BluetoothGattCharacteristic characteristic, byte[] value, int writeType)
            => Write(characteristic, value.ToArray()) ? StatusCodeSuccess : StatusCodeDeviceNotConnected;

        /// <summary>
        /// The device gets the value, then the app the write's result (also for writes without
        /// response, as on Android); what the device sends meanwhile follows.
        /// </summary>
        bool Write(BluetoothGattCharacteristic characteristic, byte[] value)
        {
            var link = CurrentLink();
            if (link == null)
                return false;

            // Any number of requests are queued and run in order here. Android allows only one
            // outstanding GATT operation per connection and refuses a new request while one is
            // pending.
            Post(() =>
            {
                if (CurrentLink() != link)
                    return;

                var status = GattStatus.Success;
                try
                {
                    Simulated.OnWrite(characteristic.Service.Id, characteristic.Id, value);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[Android] {Device} failed on a write: {ex}");
                    status = GattStatus.Failure;
                }
                _callback?.OnCharacteristicWrite(this, characteristic, status);
            });
            return true;
        }

        Link CurrentLink()
        {
            lock (_lock)
                return _link;
        }

        /// <summary>
        /// Ends the given connection (null: the current one); false when it had already ended.
        /// </summary>
        bool EndLink(Link link)
        {
            lock (_lock)
            {
                if (_link == null || (link != null && _link != link))
                    return false;
                _link = null;
                foreach (var characteristic in _services.SelectMany(s => s.Characteristics))
                    characteristic.NotificationsEnabled = false;
            }
            Simulated.OnDisconnected();
            return true;
        }

        void Post(Action action)
        {
            lock (_lock)
            {
                _tail = _tail.ContinueWith(_ =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"[Android] Bluetooth callback for {Device} failed: {ex}");
                    }
                }, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// The device's end of one connection; it goes dead when the connection ends.
        /// </summary>
        sealed class Link : ISimulatedLink
        {
            readonly BluetoothGatt _gatt;

            public Link(BluetoothGatt gatt)
            {
                _gatt = gatt;
            }

            public void Notify(Guid service, Guid characteristic, byte[] value)
            {
                var copy = value.ToArray();
                _gatt.Post(() =>
                {
                    BluetoothGattCharacteristic target;
                    lock (_gatt._lock)
                    {
                        if (_gatt._link != this)
                            return;
                        target = _gatt._services.Where(s => s.Id == service).SelectMany(s => s.Characteristics).FirstOrDefault(c => c.Id == characteristic);
                    }
                    if (target == null || !target.NotificationsEnabled || !target.NotificationsRouted)
                        return;

                    target.SetValue(copy);
                    _gatt._callback?.OnCharacteristicChanged(_gatt, target);
                });
            }

            public void Disconnect() => _gatt.Post(() =>
            {
                if (_gatt.EndLink(this))
                    _gatt._callback?.OnConnectionStateChange(_gatt, (GattStatus)StatusPeerDisconnected, ProfileState.Disconnected);
            });
        }
    }
}

namespace Android.Bluetooth.LE
{
    using System.Threading;
    using Android.Util;

    public enum ScanMode
    {
        LowPower = 0,
        Balanced = 1
    }

    public enum ScanCallbackType
    {
        AllMatches = 1
    }

    public enum ScanFailure
    {
    }

    /// <summary>
    /// Present for StartScan's signature; the app passes no filters and none are applied.
    /// </summary>
    public sealed class ScanFilter : Java.Lang.Object
    {
    }

    public sealed class ScanSettings : Java.Lang.Object
    {
        ScanSettings(ScanMode scanMode)
        {
            ScanMode = scanMode;
        }

        public ScanMode ScanMode { get; }

        public sealed class Builder : Java.Lang.Object
        {
            ScanMode _scanMode = ScanMode.LowPower;

            public Builder SetScanMode(ScanMode scanMode)
            {
                _scanMode = scanMode;
                return this;
            }

            public ScanSettings Build() => new ScanSettings(_scanMode);
        }
    }

    public abstract class ScanCallback : Java.Lang.Object
    {
        public virtual void OnScanResult(ScanCallbackType callbackType, ScanResult result)
        {
        }

        public virtual void OnScanFailed(ScanFailure errorCode)
        {
        }
    }

    public sealed class ScanRecord : Java.Lang.Object
    {
        internal ScanRecord(string deviceName, ushort companyId, byte[] manufacturerData)
        {
            DeviceName = deviceName;
            if (manufacturerData != null)
                ManufacturerSpecificData.Put(companyId, manufacturerData.ToArray());
        }

        public string DeviceName { get; }

        /// <summary>
        /// Manufacturer data (byte[]) by company id.
        /// </summary>
        public SparseArray ManufacturerSpecificData { get; } = new SparseArray();

        public byte[] GetManufacturerSpecificData(int manufacturerId) => ManufacturerSpecificData.Get(manufacturerId) as byte[];
    }

    public sealed class ScanResult : Java.Lang.Object
    {
        internal ScanResult(BluetoothDevice device, int rssi, ScanRecord scanRecord)
        {
            Device = device;
            Rssi = rssi;
            ScanRecord = scanRecord;
        }

        public BluetoothDevice Device { get; }
        public int Rssi { get; }
        public ScanRecord ScanRecord { get; }
    }

    /// <summary>
    /// Reports every device in range to each running scan, once at start and then every 200 ms,
    /// reading its advertisement afresh each time.
    /// </summary>
    public sealed class BluetoothLeScanner : Java.Lang.Object
    {
        static readonly TimeSpan ReportInterval = TimeSpan.FromMilliseconds(200);

        readonly Dictionary<ScanCallback, CancellationTokenSource> _scans = new Dictionary<ScanCallback, CancellationTokenSource>();

        internal BluetoothLeScanner()
        {
        }

        /// <summary>
        /// The filters and the settings' scan mode are ignored in this stub, and no Bluetooth
        /// permission is checked. On recent Android versions, scanning without the scan permission
        /// throws a SecurityException.
        /// </summary>
        public void StartScan(IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback)
        {
            var scan = new CancellationTokenSource();
            lock (_scans)
            {
                // A second start for a callback that is scanning keeps the running scan.
                if (_scans.ContainsKey(callback))
                {
                    // Android also calls OnScanFailed with SCAN_FAILED_ALREADY_STARTED in this
                    // case, while this stub returns without any callback.
                    return;
                }
                _scans[callback] = scan;
            }

            Task.Run(async () =>
            {
                while (!scan.IsCancellationRequested)
                {
                    foreach (var device in BluetoothAdapter.InRange())
                    {
                        if (scan.IsCancellationRequested)
                            return;
                        try
                        {
                            var record = new ScanRecord(device.Name, device.CompanyId, device.ManufacturerData);
                            callback.OnScanResult(ScanCallbackType.AllMatches, new ScanResult(BluetoothAdapter.DefaultAdapter.GetDevice(device), device.Rssi, record));
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine($"[Android] scan result for {device.Address} failed: {ex}");
                        }
                    }
                    await Task.Delay(ReportInterval, scan.Token).ContinueWith(_ => { });
                }
            });
        }

        public void StopScan(ScanCallback callback)
        {
            lock (_scans)
            {
                if (_scans.Remove(callback, out var scan))
                    scan.Cancel();
            }
        }
    }
}
