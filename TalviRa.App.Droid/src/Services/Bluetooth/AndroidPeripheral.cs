/*
 * Drives one Android Bluetooth LE device through connect, service discovery, MTU requests and
 * queued writes. Native GATT callbacks arrive as observables through Callbacks.
 * HandleConnectionStateChange turns connection callbacks into ConnectionState values on
 * _connectionSubject, which keeps Status current and feeds WhenStatusChanged. MTU requests and
 * writes run inside GattQueue entries: each subscribes to its callback, issues the native call,
 * then completes or faults the source it is given. Every state other than Connected drops the
 * cached services and resets the queue.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using TalviRa.App.Utils;
using TalviRa.BluetoothSDK;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa;
using Shiny.BluetoothLE;
using BluetoothDevice = Android.Bluetooth.BluetoothDevice;

namespace TalviRa.App.Droid.Services.Bluetooth
{
    class AndroidPeripheral : IPeripheral, ICanRequestMtu
    {
        readonly ILogger _logger = MainApp.Resolve<ILogger>();

        readonly GattQueue _gattQueue = new GattQueue();
        readonly Subject<ConnectionState> _connectionSubject = new Subject<ConnectionState>();
        readonly Subject<BleException> _connectionFailedSubject = new Subject<BleException>();
        readonly object _discoverLock = new object();

        /// <summary>
        /// Pause applied after a clean disconnect (Success status). It delays the Disconnected
        /// state, the services reset and the queue reset by 1.25 s.
        /// </summary>
        const int DisconnectDelayMs = 1250;
        /// <summary>
        /// Silent reconnects allowed in a row for statuses 22, 62 and 133. The count returns to
        /// zero on any callback with Success status.
        /// </summary>
        const int MaxConnectRetryCount = 3;
        int _connectRetryCount;
        /// <summary>
        /// True from a Connect call until its delayed subscription fires. It covers the gap before
        /// Status becomes Connecting.
        /// </summary>
        bool _connectPending;

        /// <summary>
        /// Cached discovery result. The first DiscoverServices call creates it, and any state other
        /// than Connected sets it back to null.
        /// </summary>
        ReplaySubject<IGattService> _servicesSubject;

        /// <summary>
        /// 23 is the Bluetooth LE default ATT MTU. The constructor subscription updates it from
        /// every MtuChanged callback, not only those started by RequestMtu.
        /// </summary>
        public int MtuSize { get; private set; } = 23;
        internal Subject<int> RssiSubject { get; } = new Subject<int>();

        public AndroidPeripheral(BluetoothDevice bluetoothDevice, IGattCallback gattCallback = null)
        {
            this.Native = bluetoothDevice;
            this.Callbacks = gattCallback ?? new GattCallback();
            // A device without an address gets a random id, so it receives a new Uuid each time it
            // is wrapped.
            this.Uuid = this.Native.Address == null
                ? Guid.NewGuid()
                : ToDeviceId(this.Native.Address);

            this.Callbacks.ConnectionStateChanged.Subscribe(this.HandleConnectionStateChange);
            this.Callbacks.MtuChanged.Subscribe(x => this.MtuSize = x.mtu);
            this._connectionSubject.Subscribe(state => Status = state);
        }


        public string Name => this.Native.Name ?? string.Empty;
        public Guid Uuid { get; }
        public ConnectionState Status { get; private set; }
        internal IGattCallback Callbacks { get; }
        internal BluetoothDevice Native { get; }
        internal BluetoothGatt Gatt { get; set; }



        public void CancelConnection()
        {
            // Disconnecting is announced at once. The final state comes later from
            // HandleConnectionStateChange when the native callback arrives. With no GATT, only the
            // announced state changes.
            if (this.Status != ConnectionState.Disconnected)
                this._connectionSubject.OnNext(ConnectionState.Disconnecting);

            this.Gatt?.Disconnect();
        }


        public void Connect(ConnectionConfig config = null)
        {
            // A second call while connecting, connected or waiting to connect is ignored, so
            // repeated calls never open a second GATT.
            if (Status == ConnectionState.Connected || Status == ConnectionState.Connecting || _connectPending)
                return;
            _connectPending = true;

            // Takes the first value of IfOrWhenDisconnected and delays it 50 ms before opening the
            // link. autoConnect false asks for a direct connection over the LE transport.
            this.IfOrWhenDisconnected()
                .Take(1)
                .Delay(TimeSpan.FromMilliseconds(50))
                .Subscribe(_ =>
                {
                    _connectPending = false;
                    this._connectionSubject.OnNext(ConnectionState.Connecting);
                    this.Gatt = this.Native.ConnectGatt(
                        Application.Context,
                        false,
                        this.Callbacks as BluetoothGattCallback,
                        BluetoothTransports.Le
                    );
                });
        }





        public IObservable<IGattService> DiscoverServices()
        {
            // The lock makes concurrent first calls share one subject and one native discovery
            // request.
            lock (this._discoverLock)
            {
                if (this._servicesSubject == null)
                {
                    this._servicesSubject = new ReplaySubject<IGattService>();
                    // The subscription is made before the native call, so a fast callback is not
                    // missed. The ReplaySubject hands every service, and the completion, to
                    // callers that subscribe later.
                    this
                        .Callbacks
                        .ServicesDiscovered
                        .Take(1)
                        .Subscribe(x =>
                        {
                            // A null gatt in the callback yields a completed subject with no
                            // services.
                            var services = x.gatt?.Services ?? Array.Empty<BluetoothGattService>();
                            foreach (var service in services)
                                _servicesSubject.OnNext(new AndroidGattService(this, service));

                            _servicesSubject.OnCompleted();
                        });

                    this.Gatt?.DiscoverServices();
                }
            }
            return this._servicesSubject;
        }


        public IObservable<IGattService> GetKnownService(Guid serviceUuid) => this
            .DiscoverServices()
            .Where(x => x.Uuid == serviceUuid);
        /// <summary>
        /// Returns the shared subject without starting a read. It emits only what is pushed to
        /// RssiSubject.
        /// </summary>
        public IObservable<int> ReadRssi() => this.RssiSubject;

        public IObservable<BleException> WhenConnectionFailed() => _connectionFailedSubject;
        public IObservable<string> WhenNameUpdated() => Observable.Never<string>();
        public IObservable<ConnectionState> WhenStatusChanged() => this._connectionSubject.DistinctUntilChanged();


        // MTU
        public IObservable<int> RequestMtu(int size) => Observable.Create<int>(obs =>
        {
            if (this.Gatt == null)
            {
                obs.OnError(new BleException("Unable to request MTU changed - No GATT"));
                return Disposable.Empty;
            }
            this._gattQueue.Enqueue(source =>
            {
                // The 1 s timeout covers the wait for the first MtuChanged after subscribing. A
                // timeout faults both the queue source and the caller.
                this
                    .Callbacks
                    .MtuChanged
                    .Timeout(TimeSpan.FromSeconds(1))
                    .Take(1)
                    .Subscribe(x =>
                    {
                        if (x.status == GattStatus.Success)
                        {
                            source.TrySetResult(Unit.Default);
                            // Reports the MTU taken from the callback, which is the granted value
                            // rather than the requested size.
                            obs.Respond(x.mtu);
                        }
                        else
                        {
                            var ex = new BleException("Error requesting MTU size");
                            source.TrySetException(ex);
                            obs.OnError(ex);
                        }
                    }, ex =>
                    {
                        source.TrySetException(ex);
                        obs.OnError(ex);
                    });

                if (!this.Gatt.RequestMtu(size))                
                    obs.OnError(new BleException("Failed to request MTU size"));
            });

            // Disposing the subscription cancels neither the queued request nor its wait for the
            // callback.
            return Disposable.Empty;
        });


        public IObservable<int> WhenMtuChanged() => this.Callbacks
            .MtuChanged
            .Select(x => x.mtu);


        /// <summary>
        /// Completion is matched by descriptor UUID only. The first WroteDescriptor event for any
        /// descriptor with that UUID completes this entry.
        /// </summary>
        internal void WriteDescriptor(BluetoothGattDescriptor descriptor, byte[] data)
        {
            this._gattQueue.Enqueue(source =>
            {
                this
                    .Callbacks
                    .WroteDescriptor
                    .Where(x => x.descriptor?.Uuid == descriptor.Uuid)
                    .Take(1)
                    .Subscribe(x =>
                    {
                        // Ignores the callback if the entry was already faulted, for example by
                        // the null GATT branch below.
                        if (source.Task.IsCompleted)
                            return;

                        if (x.status == GattStatus.Success)
                            source.TrySetResult(Unit.Default);
                        else
                            source.TrySetException(new BleException($"Failed to write descriptor {x.status}"));
                    });

                descriptor.SetValue(data);

                if (this.Gatt == null)
                    source.TrySetException(new BleException("Failed to write descriptor - GATT is null"));
                else
                    this.Gatt.WriteDescriptor(descriptor);
            });
        }


        internal void WriteCharacteristic(BluetoothGattCharacteristic characteristic, byte[] data)
        {
            this._gattQueue.Enqueue(source =>
            {
                this
                    .Callbacks
                    .WroteCharacteristic
                    .Where(x => x.characteristic?.Uuid == characteristic.Uuid)
                    .Take(1)
                    .Subscribe(x =>
                    {
                        if (source.Task.IsCompleted)
                            return;

                        if (x.status == GattStatus.Success)
                            source.TrySetResult(Unit.Default);
                        else
                            source.TrySetException(new BleException($"Failed to write characteristic {x.status}"));
                    });

                // Forces a write with response, whatever type the characteristic had before, so
                // each write here expects an acknowledgement from the device.
                characteristic.WriteType = GattWriteType.Default;
                characteristic.SetValue(data);

                if (this.Gatt == null)
                    source.TrySetException(new BleException("Failed to write characteristic - GATT is null"));
                else
                    this.Gatt.WriteCharacteristic(characteristic);
            });
        }


        /// <summary>
        /// Builds a stable Guid from the MAC address by converting its hex digits and copying them
        /// to offset 10. A six-byte address fills bytes 10 to 15 and leaves bytes 0 to 9 zero. A
        /// result longer than six bytes would not fit, and CopyTo would throw.
        /// </summary>
        static Guid ToDeviceId(string address)
        {
            var bytes = new byte[16];
            address
                .Replace(":", String.Empty)
                .HexStringToByteArray()
                .CopyTo(bytes, 10);
            return new Guid(bytes);
        }

        /// <summary>
        /// Maps a native connection change onto Gatt, the retry counter, the cached state and
        /// _connectionSubject. It is async only so a clean disconnect can wait DisconnectDelayMs
        /// before publishing.
        /// </summary>
        async void HandleConnectionStateChange((BluetoothGatt gatt, GattStatus status, ProfileState newState) args)
        {
            var state = args.newState.FromNative();

            if (args.status != GattStatus.Success)
            {
                _logger.Warn($"Connection error: {state} Status: {args.status.GetDescription()}");
            }
            else
            {
                _connectRetryCount = 0;
            }

            switch (state)
            {
                case ConnectionState.Disconnected:
                    // when we disconnect, we force it closed here
                    args.gatt?.Close();
                    // With Gatt cleared, later MTU requests error at once and queued writes fault
                    // until a new connection sets it again.
                    this.Gatt = null;

                    // Any other failing status closes the connection without a delay or a retry.
                    switch ((int)args.status)
                    {
                        case (int)GattStatus.Success:
                            await Task.Delay(DisconnectDelayMs);
                            break;

                        // local disconnect/lost connection
                        case 22: // local disconnect
                        case 62: // timeout
                        case 133: // android's generic GATT error
                            // Up to three silent reconnects per failure run; after that
                            // subscribers to WhenConnectionFailed are told instead. The link is
                            // down already, so Status says so before Connect reads it.
                            if (this._connectRetryCount < MaxConnectRetryCount)
                            {
                                this._connectRetryCount++;
                                _logger.Warn($"Connect failed. Attempting silent reconnect");
                                this.Status = state;
                                this.Connect();
                            }
                            else
                            {
                                this._connectionFailedSubject.OnNext(new BleConnectionException(this));
                            }

                            break;
                    }
                    break;

                case ConnectionState.Disconnecting:
                    args.gatt?.Close();
                    this.Gatt = null;
                    break;

                default:
                    this.Gatt = args.gatt;
                    break;
            }
            // Every state except Connected, Connecting included, drops the cached services and
            // resets the queue, so a later connection rediscovers services.
            if (state != ConnectionState.Connected)
            {
                this._servicesSubject = null;
                this._gattQueue.Reset();
            }
            // Published last, after the cleanup, so subscribers reacting to the state see Gatt and
            // the cache already updated.
            this._connectionSubject.OnNext(state);
        }
    }
}
