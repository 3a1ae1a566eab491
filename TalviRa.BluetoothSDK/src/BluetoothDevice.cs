/*
 * Represents one Bluetooth LE peripheral (a lock) to the app: it tracks whether the device is in
 * reach, connects and reconnects, writes outgoing bytes and turns incoming notifications into
 * envelope events. Reachability comes from a 30-second last-seen timer that LastSeen restarts, and
 * a connected peripheral always counts as reachable. Assigning Peripheral subscribes to its
 * connect events, and a connect leads to OnPeripheralConnected, which watches for disconnect and
 * starts the notification receiver feeding the chunk collector. Writes are split by ToChunks with
 * size 20 and serialized by a semaphore so two payloads never interleave. Commands and the session
 * go through CommandExecutor, whose StayConnected flag sets the AutoConnect option on connect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

using TalviRa.Abstractions;
using TalviRa.App.Abstractions;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.BluetoothSDK.Enumerations;
using TalviRa.BluetoothSDK.Events;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.BluetoothSDK.Models;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Models;
using Newtonsoft.Json;
using Shiny.BluetoothLE;
using Timer = System.Timers.Timer;
using Xamarin.Essentials;

namespace TalviRa.BluetoothSDK
{
    public class BluetoothDevice : IBluetoothDevice, INotifyPropertyChanged, IEquatable<BluetoothDevice>, IDisposable
    {
        /// <summary>
        /// Time without a LastSeen update after which IsReachable turns false; also the grace
        /// period after a disconnect.
        /// </summary>
        private const double DisappearAfterInterval = 30 * 1000; //in milliseconds
        /// <summary>
        /// Threshold for IsTimeInvalid, compared with the absolute drift, so both a fast and a slow
        /// lock clock count.
        /// </summary>
        private const double MaxTimeDriftSeconds = 60;

        private readonly ILogger _logger;
        private readonly IEncryptor _encryptor;
        private readonly IBluetoothService _bluetoothService;
        private readonly Extensions.ChunkCollector _collector;
        private readonly Timer _lastSeenTimer;
        /// <summary>
        /// Count of 1, so only one SendAsync call writes chunks at a time; others wait their turn.
        /// </summary>
        private readonly SemaphoreSlim _sendSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// RSSI samples added by AddRssiMeasure; LatestRSSI and AverageRSSI are read from it.
        /// </summary>
        private readonly RingBuffer _rssiMonitor = new RingBuffer(30);
        private readonly CommandExecutor _commandExecutor;

        private AdvertisementData _advertisementData;

        private Timer _connectTimeout;

        private IDisposable _receiver;
        private IDisposable _connectObserver;
        private IDisposable _disconnectObserver;
        private IDisposable _connectionFailedObserver;

        private DateTime _lastSeen;
        private bool _isInSetupMode;
        private bool _isReachable;

        private IPeripheral _peripheral;
        /// <summary>
        /// Started by Connect, stopped on connection; its elapsed time is reported with the connect
        /// event and then reset.
        /// </summary>
        private readonly Stopwatch _connectStopwatch = new Stopwatch();

        public BluetoothDevice(ILogger logger, IEncryptor encryptor, IPeripheral peripheral, AdvertisementData advertisementData, IBluetoothService bluetoothService, IApplicationKeys applicationKeys)
        {
            _logger = logger;
            _bluetoothService = bluetoothService;
            _encryptor = encryptor;
            // The collector gets this device so it can parse incoming data; its events are
            // forwarded by InvokeOnDataReceived, wired a few lines below.
            _collector = new Extensions.ChunkCollector(logger, this);
            // Goes through the property setter, which subscribes to connect and connection-failed
            // events and handles a peripheral that is already connected; _logger must be set
            // before this.
            Peripheral = peripheral;
            AdvertisementData = advertisementData;
            // The hex form with any '-' separators removed is used as the device's name in logs
            // and analytics.
            ManufacturerID = AdvertisementData.ManufacturerId.Hex().Replace("-", string.Empty);
            // Identity for Equals and GetHashCode; it is fixed here and stays the same when
            // Peripheral is later replaced.
            Id = Peripheral.Uuid;

            // Only Duo devices get DeviceInfo up front; for others it stays null until set, so
            // DeviceType reports Unknown and encrypted sends throw MissingLockInfoException.
            if (AdvertisementData.DeviceType == FridayDeviceType.Duo)
            {
                DeviceInfo = new LockDuoInfo();
            }

            _commandExecutor = new CommandExecutor(logger, bluetoothService, this, encryptor, applicationKeys);
            _collector.OnDataReceived += InvokeOnDataReceived;

            // A freshly seen device starts reachable, and the timer below gives it 30 seconds
            // before it is marked gone.
            IsReachable = true;
            // AutoReset is false, so it fires once per start; LastSeen restarts it on every
            // sighting.
            _lastSeenTimer = new Timer
            {
                Enabled = true,
                AutoReset = false,
                Interval = DisappearAfterInterval
            };

            _lastSeenTimer.Elapsed += LastSeenTimer_Elapsed;
        }

        public event EventHandler<EnvelopeReceivedEventArgs> OnDataReceived;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<BasicInfoEventArgs> OnBasicInfoReceived;
        public event EventHandler OnAdvertismentDataChanged;
        public event EventHandler<ConnectEventArgs> OnConnect;
        public event EventHandler OnDisconnect;

        /// <summary>
        /// Each subscription attaches a handler to the event and removes it on dispose; values are
        /// this device, not the event args.
        /// </summary>
        public IObservable<IBluetoothDevice> OnConnected => Observable.FromEventPattern<ConnectEventArgs>(h => OnConnect += h, h => OnConnect -= h).Select(_ => (IBluetoothDevice)this);
        public IObservable<IBluetoothDevice> OnDisconnected => Observable.FromEventPattern(h => OnDisconnect += h, h => OnDisconnect -= h).Select(_ => (IBluetoothDevice)this);
        public IObservable<IBluetoothDevice> OnAdvertismentChanged => Observable.FromEventPattern(h => OnAdvertismentDataChanged += h, h => OnAdvertismentDataChanged -= h).Select(_ => (IBluetoothDevice)this);
        /// <summary>
        /// Emits only when IsReachable changes to false, since the setter raises PropertyChanged
        /// only on an actual change.
        /// </summary>
        public IObservable<IBluetoothDevice> OnDisappear => this.WhenPropertyChanged(nameof(IsReachable)).Where(_ => !IsReachable).Select(_ => (IBluetoothDevice)this);

        public IPeripheral Peripheral
        {
            get => _peripheral;
            set
            {
                // Assigning the same peripheral again does nothing, so existing subscriptions are
                // kept.
                if (_peripheral != value)
                {
                    if (_peripheral != null)
                    {
                        // Old subscriptions are dropped so events from a replaced peripheral no
                        // longer reach this device; setting null (Android cleanup) leaves nothing
                        // subscribed.
                        _connectObserver?.Dispose();
                        _disconnectObserver?.Dispose();
                        _connectionFailedObserver?.Dispose();
                        _receiver?.Dispose();
                    }

                    _peripheral = value;
                    RaisePropertyChanged(nameof(Peripheral));

                    if (value != null)
                    {
                        _connectionFailedObserver = value.WhenConnectionFailed()
                            .Subscribe(
                                _ => _logger.TrackEvent(AnalyticsEvent.ConnectionFailed, AnalyticsKey.ManufacturerId, ManufacturerID));
                        // The disconnect subscription is made later, in OnPeripheralConnected,
                        // only once a connection exists.
                        _connectObserver = value.WhenConnected().Subscribe(OnPeripheralConnected);
                        // A connect still pending when the link dropped may have completed meanwhile.
                        if (value.IsConnected())
                        {
                            OnPeripheralConnected(value);
                        }
                    }
                }
            }
        }

        public Guid Id { get; }

        public string Name => Peripheral?.Name ?? string.Empty;

        public string ManufacturerID { get; }

        public IDeviceInfo DeviceInfo { get; set; }

        public FridayDeviceType DeviceType => DeviceInfo?.DeviceType ?? FridayDeviceType.Unknown;

        public IBluetoothSession Session => _commandExecutor.Session;

        public AdvertisementData AdvertisementData
        {
            get => _advertisementData;
            set
            {
                // Read before overwriting, so the State comparison below sees the previous
                // advertisement.
                var oldAdvertisementData = AdvertisementData;
                _advertisementData = value;
                // Setup mode follows the SetupAllowed flag of the latest advertisement.
                if (IsInSetupMode != value.HasFlag(AdvertisementFlag.SetupAllowed))
                {
                    IsInSetupMode = value.HasFlag(AdvertisementFlag.SetupAllowed);
                }

                // Listeners hear about State changes only outside setup mode.
                if (!IsInSetupMode && oldAdvertisementData.State != value.State)
                {
                    OnAdvertismentDataChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        public bool IsInSetupMode
        {
            get => _isInSetupMode;
            set
            {
                if (value != _isInSetupMode)
                {
                    _isInSetupMode = value;
                    _logger.Info($"{AdvertisementData.ManufacturerId.Hex()} is {(value ? "in setup mode" : "no longer in setup mode")}");
                    RaisePropertyChanged(nameof(IsInSetupMode));
                }
            }
        }

        public bool IsReachable
        {
            get => _isReachable;

            internal set
            {
                // A connected peripheral overrides a false value; e.g. when the last-seen timer
                // fires while connected, the device stays reachable and OnDisappear does not fire.
                var newState = value || Peripheral?.Status == ConnectionState.Connected;
                if (_isReachable != newState)
                {
                    _logger.Verbose($"{ManufacturerID} {(newState ? "is in reach" : "cannot be found")} {AdvertisementData.PrettyFlags()}");
                    _isReachable = newState;
                    RaisePropertyChanged(nameof(IsReachable));
                }
            }
        }

        /// <summary>
        /// The lock's clock is more than a minute off the app's.
        /// </summary>
        public bool IsTimeInvalid => Math.Abs(Session.TimeDrift.TotalSeconds) > MaxTimeDriftSeconds;

        public DateTime LastSeen
        {
            get => _lastSeen;
            // Each sighting marks the device reachable and restarts the full 30-second countdown;
            // Stop before Start resets the elapsed time.
            internal set
            {
                _lastSeen = value;
                IsReachable = true;
                _lastSeenTimer?.Stop();
                _lastSeenTimer?.Start();
            }
        }

        public int LatestRSSI => _rssiMonitor.Latest;

        public int AverageRSSI => _rssiMonitor.Average;

        public override string ToString() => ManufacturerID;

        /// <summary>
        /// With no peripheral it scans and waits for one to be assigned; otherwise it connects
        /// unless already connected or connecting, and with timeout set retries every 2 seconds
        /// until connected.
        /// </summary>
        public void Connect(bool timeout = true)
        {
            void BluetoothDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(Peripheral) && Peripheral != null)
                {
                    // The handler removes itself, so only the first non-null assignment triggers a
                    // connect.
                    PropertyChanged -= BluetoothDevice_PropertyChanged;
                    _logger.Debug($"{ManufacturerID} found. Connecting...");

                    Connect(true);
                }
            }

            void ConnectTimeout_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
            {
                if (sender is Timer timer)
                {
                    // The handler is removed before retrying; the retry makes a fresh timer if it
                    // connects again.
                    timer.Elapsed -= ConnectTimeout_Elapsed;
                }

                _logger.TrackEvent(AnalyticsEvent.ConnectionTimeout, AnalyticsKey.ManufacturerId, ManufacturerID);
                Connect(true);
            }

            // Start on a running stopwatch keeps counting, so retries measure from the first
            // attempt until the connection.
            _connectStopwatch.Start();
            if (Peripheral == null)
            {
                _logger.Verbose("Periheral is null. Starting scan");

                PropertyChanged += BluetoothDevice_PropertyChanged;
                _bluetoothService.StartScan();

                return;
            }

            if (Peripheral.Status != ConnectionState.Connected && Peripheral.Status != ConnectionState.Connecting)
            {
                _logger.TrackEvent(AnalyticsEvent.DoConnect, AnalyticsKey.ManufacturerId, ManufacturerID);
                _bluetoothService.StopScan();

                // AutoConnect follows StayConnected, set by PersistConnection and cleared by
                // StopPersistantConnection.
                Peripheral.Connect(new ConnectionConfig
                {
                    AutoConnect = _commandExecutor.StayConnected
                });
                if (timeout)
                {
                    // Replaces any earlier timeout timer so only one retry timer is live per
                    // attempt.
                    _connectTimeout?.Dispose();
                    _connectTimeout = new Timer
                    {
                        Enabled = true,
                        Interval = 2000
                    };
                    _connectTimeout.Elapsed += ConnectTimeout_Elapsed;
                }
            }
        }

        /// <summary>
        /// Stops receiving first; the rest of the cleanup runs in OnPeripheralDisconnected once the
        /// disconnect is signalled.
        /// </summary>
        public void Disconnect()
        {
            if (Peripheral != null)
            {
                _logger.TrackEvent(AnalyticsEvent.DoDisconnect, AnalyticsKey.ManufacturerId, ManufacturerID);
                _receiver?.Dispose();
                Peripheral.CancelConnection();
            }
        }

        public void SetSlot(ushort slot)
        {
            // The slot becomes the KeyID written into envelopes built from this session.
            Session.KeyId = slot;
        }

        public void EnqueueCommand(IBluetoothCommand command, CommandPriority priority = CommandPriority.Low)
        {
            _commandExecutor.Enqueue(command, priority);
        }

        public bool HasCommand(Type commandType)
        {
            return _commandExecutor.ContainsCommand(commandType);
        }

        public void ResetCommandQueue()
        {
            // Persistence is turned off before the queue is cleared.
            StopPersistantConnection();
            _commandExecutor.Clear();
        }

        public void PersistConnection()
        {
            _commandExecutor.StayConnected = true;
        }

        public void StopPersistantConnection()
        {
            _logger.Verbose($"{ManufacturerID} stopping persistant connection");
            _commandExecutor.StayConnected = false;
            // The live peripheral gets the same AutoConnect setting that the next Connect would
            // use.
            Peripheral?.Connect(new ConnectionConfig
            {
                AutoConnect = false
            });
        }

        /// <summary>
        /// Resolves true when a basic-info request completes and false when it fails; a request
        /// already queued is reused rather than queued twice.
        /// </summary>
        public Task<bool> RequestUpdatedLockInfo()
        {
            var added = false;
            if (!_commandExecutor.TryGetCommand(typeof(RequestBasicInfoCommand), out var command))
            {
                command = new RequestBasicInfoCommand(_commandExecutor);
                added = true;
            }

            var source = new TaskCompletionSource<bool>();

            void OnLockInfoCompleted(object sender, BluetoothCommandEventArgs args)
            {
                _logger.Verbose("Request update lock info succeeded");
                // Both handlers are removed on either outcome, so a reused command does not keep
                // stale callbacks; TrySetResult ignores a second result.
                command.OnFailure -= OnLockInfoFailed;
                command.OnCompleted -= OnLockInfoCompleted;
                source.TrySetResult(true);
            }

            void OnLockInfoFailed(object sender, IBluetoothCommandFailedEventArgs args)
            {
                _logger.Verbose("Request updated lock info failed");
                command.OnFailure -= OnLockInfoFailed;
                command.OnCompleted -= OnLockInfoCompleted;
                source.TrySetResult(false);
            }

            command.OnCompleted += OnLockInfoCompleted;
            command.OnFailure += OnLockInfoFailed;

            // A reused command is already queued, so only a new one is enqueued.
            if (added)
                EnqueueCommand(command);

            return source.Task;
        }

        /// <summary>
        /// Calls with just the bytes bind to this overload rather than the one with optional
        /// parameters, and both use the Send service and characteristic.
        /// </summary>
        public Task<bool> SendAsync(byte[] bytes)
        {
            return SendAsync(bytes, DeviceService.Send, DeviceCharacteristic.Send);
        }

        /// <summary>
        /// Chunks are written one after another; the first failed write stops the loop and returns
        /// false, so later chunks are never sent.
        /// </summary>
        public async Task<bool> SendAsync(byte[] bytes, DeviceService service = DeviceService.Send, DeviceCharacteristic characteristic = DeviceCharacteristic.Send)
        {
            await _sendSemaphore.WaitAsync();
            try
            {
                var success = true;
                foreach (var chunk in bytes.ToChunks(20))
                {
                    success = success && await SendChunk(chunk, service, characteristic);
                    if (!success)
                    {
                        _logger.Warn($"Failed to send data");
                        break;
                    }
                }

                return success;
            }
            finally
            {
                // Released in finally so a throwing write cannot leave other senders blocked.
                _sendSemaphore.Release();
            }
        }

        /// <summary>
        /// Encrypts with the session's app private key and the lock's public key, which is why
        /// DeviceInfo is required.
        /// </summary>
        public async Task<bool> SendEncryptedMessageAsync(IMessage message, IBluetoothSession session)
        {
            if (DeviceInfo == null)
            {
                throw new MissingLockInfoException();
            }

            // A message without a key is still sent; the case is only tracked.
            if ((KeyID)session.KeyId == KeyID.NotAvailable)
            {
                _logger.TrackEvent(AnalyticsEvent.SendingMessageWithoutKey, AnalyticsKey.ManufacturerId, ManufacturerID);
            }

            var envelope = new Envelope((KeyID)session.KeyId, message);
            var bytes = envelope.ToEncryptedBytes(_encryptor, session.AppPrivateKey, DeviceInfo.PublicKey);

            return await SendAsync(bytes);
        }

        /// <summary>
        /// Sends the envelope unencrypted.
        /// </summary>
        public async Task<bool> SendMessageAsync(IMessage message, IBluetoothSession session)
        {
            var envelope = new Envelope((KeyID)session.KeyId, message);

            return await SendEnvelopeAsync(envelope);
        }

        public async Task<bool> SendEnvelopeAsync(IEnvelope envelope)
        {
            return await SendAsync(envelope.ToBytes());
        }

        /// <summary>
        /// Same as SendEncryptedMessageAsync but for an envelope already built, whose own KeyID is
        /// checked.
        /// </summary>
        public async Task<bool> SendEncryptedEnvelopeAsync(IEnvelope envelope, IBluetoothSession session)
        {
            if (DeviceInfo == null)
            {
                throw new MissingLockInfoException();
            }

            if (envelope.KeyID == KeyID.NotAvailable)
            {
                _logger.TrackEvent(AnalyticsEvent.SendingMessageWithoutKey, AnalyticsKey.ManufacturerId, ManufacturerID);
            }

            var bytes = envelope.ToEncryptedBytes(_encryptor, session.AppPrivateKey, DeviceInfo.PublicKey);
            return await SendAsync(bytes);
        }

        public override bool Equals(object obj)
        {
            var device = obj as BluetoothDevice;
            if (device == null)
            {
                return false;
            }

            return Equals(device);
        }

        public bool Equals(BluetoothDevice other)
        {
            // Equality is by Id alone, i.e. the peripheral Uuid seen at construction.
            return other is object && Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            // Hashes Id only, matching Equals.
            return 2108858624 + EqualityComparer<Guid>.Default.GetHashCode(Id);
        }

        #region Internal & Private Methods

        /// <summary>
        /// Both derived RSSI properties are announced because each sample can change either.
        /// </summary>
        internal void AddRssiMeasure(int rssiMeasure)
        {
            _rssiMonitor.Add(rssiMeasure);
            RaisePropertyChanged(nameof(LatestRSSI));
            RaisePropertyChanged(nameof(AverageRSSI));
        }

        /// <summary>
        /// Returns null for server-bound messages or when parsing or decryption throws.
        /// </summary>
        internal Message ParseMessage(byte[] data)
        {
            // Bytes 2 and 3 hold the key ID; data shorter than 4 bytes makes BitConverter throw
            // here, outside the try.
            var keyID = (KeyID)BitConverter.ToUInt16(data, 2);

            if (MessageFactory.IsForServer(keyID))
            {
                return null;
            }
            else
            {
                // try parsing with key ID
                Message message;
                try
                {
                    // The envelope parse reads the body as plain first; only if that gives null is
                    // the whole buffer decrypted with the session key and the lock's public key.
                    message = MessageFactory.Parse(data, Session.AppPrivateKey, DeviceInfo?.PublicKey, _encryptor);
                }
                catch
                {
                    message = null;
                }

                return message;
            }
        }

        internal void InvokeBasicInfoReceived(BasicInfoEventArgs args)
        {
            OnBasicInfoReceived?.Invoke(this, args);
        }

        /// <summary>
        /// Replaces any earlier receiver and resets the collector so partial data from a previous
        /// link is not merged with new data.
        /// </summary>
        private void StartReceiving(IPeripheral peripheral)
        {
            _receiver?.Dispose();
            _collector.Reset();
            _receiver = peripheral?.Notify(DeviceService.Receive.ToGuid(),
                DeviceCharacteristic.Receive.ToGuid()).Subscribe(result =>
                {
                    // Notifications without data are skipped; stream errors are reported but not
                    // rethrown.
                    if (result.Data != null)
                    {
                        _collector.Receive(result.Data);
                    }
                },
                ex => {
                    _logger.Report(ex);
                });
        }

        /// <summary>
        /// Runs when the peripheral reports a connection, or right away when an already connected
        /// peripheral is assigned.
        /// </summary>
        private void OnPeripheralConnected(IPeripheral peripheral)
        {
            // Cancel any timeout mechanisms
            _connectTimeout?.Dispose();

            // Stop scan if we just got signalized connection
            _bluetoothService.StopScan();

            // Dispose earlier disconnect observer just to be sure
            _disconnectObserver?.Dispose();
            // The disconnect subscription is tied to this peripheral, so a replaced one cannot
            // trigger it.
            _disconnectObserver = peripheral.WhenDisconnected().Subscribe(_ => OnPeripheralDisconnected());

            _connectStopwatch.Stop();
            // Stop measurment mechanism, because we have no more use of that
            _lastSeenTimer?.Stop();

            // Receiving starts only after a connection, since the receive characteristic is
            // subscribed on a live link.
            StartReceiving(peripheral);

            _logger.TrackEvent(AnalyticsEvent.ConnectionEstablished,
                AnalyticsKey.ManufacturerId, ManufacturerID,
                AnalyticsKey.ConnectTime, _connectStopwatch.Elapsed);
            OnConnect?.Invoke(this, new ConnectEventArgs(_connectStopwatch.Elapsed));
            // Reset after reporting so the next Connect measures from zero.
            _connectStopwatch.Reset();
        }

        /// <summary>
        /// Restarting the last-seen timer means that without a new sighting within 30 seconds
        /// IsReachable turns false.
        /// </summary>
        private void OnPeripheralDisconnected()
        {
            _disconnectObserver?.Dispose();
            _receiver?.Dispose();

            // Activate 30 second protection for closing the connection,
            // because we want to support asynchronous reconnect if needed.
            _lastSeenTimer?.Start();

            // Because android has some weird bug about changing the GATT service after being reconnected
            // go through the mess of disposing the peripheral and starting a new scan
            if (Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.Android)
            {
                DoAndroidCleanup();
            }
            _logger.TrackEvent(AnalyticsEvent.ConnectionDisappeared, AnalyticsKey.ManufacturerId, ManufacturerID);
            OnDisconnect?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The old peripheral's next status change drops its connection if it reconnected and
        /// starts a new scan; setting Peripheral to null makes the next Connect scan as well.
        /// </summary>
        private void DoAndroidCleanup()
        {
            var oldPeripheral = Peripheral;
            IDisposable oldPeripheralStateListener = null;
            oldPeripheralStateListener = oldPeripheral?.WhenStatusChanged().Subscribe(state =>
            {
                _logger.Warn($"Old peripheral changed state: {state}");

                // The listener disposes itself on its first change; the null check covers a change
                // raised before Subscribe has returned.
                oldPeripheralStateListener?.Dispose();
                if (state == ConnectionState.Connected)
                {
                    oldPeripheral.CancelConnection();
                }

                _bluetoothService.StartScan();
            });

            Peripheral = null;
        }

        private void LastSeenTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The setter keeps the device reachable while still connected.
            IsReachable = false;
            if (sender is Timer timer)
            {
                timer.Stop();
            }
        }

        /// <summary>
        /// Resolves true on the first write result and false on a reported write error; Task.Run
        /// unwraps the inner task.
        /// </summary>
        private async Task<bool> SendChunk(byte[] chunk, DeviceService service, DeviceCharacteristic characteristic)
        {
            return await Task.Run(() =>
            {
                var tcs = new TaskCompletionSource<bool>();

                // Without a peripheral nothing is written, which counts as a failed write.
                var peripheral = Peripheral;
                if (peripheral == null)
                {
                    return Task.FromResult(false);
                }

                // Writes to the local copy, so Peripheral being set to null during the write does
                // not affect this call.
                peripheral.WriteCharacteristic(service.ToGuid(), characteristic.ToGuid(), chunk).Subscribe(
                    result =>
                    {
                        tcs.TrySetResult(true);
                    },
                    ex =>
                    {
                        _logger.Report(ex);
                        tcs?.TrySetResult(false);
                    });

                return tcs.Task;
            });
        }

        /// <summary>
        /// Re-raises the collector's event with this device as sender.
        /// </summary>
        private void InvokeOnDataReceived(object sender, EnvelopeReceivedEventArgs args)
        {
            OnDataReceived?.Invoke(this, args);
        }

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes timers, the semaphore and all subscriptions; a SendAsync after this throws
        /// because the semaphore is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _connectTimeout?.Dispose();
                _lastSeenTimer?.Dispose();
                _sendSemaphore.Dispose();
                _receiver?.Dispose();
                _connectObserver?.Dispose();
                _disconnectObserver?.Dispose();
                _connectionFailedObserver?.Dispose();
            }
        }

        #endregion
    }
}
