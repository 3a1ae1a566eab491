// Simulated lock (a stand-in for the Duo/Uno device, not rebuilt): what every simulated lock shares,
// and the settings file that says which locks exist.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Android.Bluetooth;
using Sodium;

namespace TalviRa.Locks
{
    /// <summary>
    /// One lock of the settings file.
    /// </summary>
    public class LockSettings
    {
        /// <summary>"Duo" or "Uno".</summary>
        public string Kind { get; set; }
        /// <summary>Six bytes as hex without dashes, e.g. "A1B2C3D4E5F6".</summary>
        public string ManufacturerId { get; set; }
        public bool SetupMode { get; set; }
        /// <summary>Compared with the code bytes the app sends, as UTF-8.</summary>
        public string SetupCode { get; set; }
        /// <summary>"locked" or "unlocked".</summary>
        public string State { get; set; }
    }

    public static class SimulatedLocks
    {
        /// <summary>
        /// Loads the settings file (default: locks.json beside the program) and adds its locks to
        /// BluetoothAdapter.SimulatedDevices, replacing any device with the same address.
        /// </summary>
        public static IReadOnlyList<SimulatedLock> Register(string settingsPath = null)
        {
            var path = settingsPath ?? Path.Combine(AppContext.BaseDirectory, "locks.json");
            var settings = JsonSerializer.Deserialize<LockSettings[]>(File.ReadAllText(path),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            var locks = settings.Select(Create).ToList();
            lock (BluetoothAdapter.SimulatedDevices)
            {
                foreach (var device in locks)
                {
                    BluetoothAdapter.SimulatedDevices.RemoveAll(d => d.Address == device.Address);
                    BluetoothAdapter.SimulatedDevices.Add(device);
                }
            }

            return locks;
        }

        private static SimulatedLock Create(LockSettings settings) => settings.Kind?.ToLowerInvariant() switch
        {
            "duo" => new DuoLock(settings),
            "uno" => new UnoLock(settings),
            _ => throw new InvalidDataException($"Unknown lock kind '{settings.Kind}'")
        };
    }

    /// <summary>
    /// Advertises company id 0x041A with [manufacturer id 6][flags 1][state u16 LE][device type 1],
    /// holds its own key pair, and handles the app's writes one at a time off the caller's thread.
    /// </summary>
    public abstract class SimulatedLock : ISimulatedDevice
    {
        private const byte SetupAllowed = 1;
        private readonly object _gate = new object();
        private readonly byte _deviceType;
        private readonly List<ISimulatedLink> _links = new List<ISimulatedLink>();
        private Task _work = Task.CompletedTask;

        /// <summary>
        /// Access points the lock can see: name, signal and the password that joins it.
        /// </summary>
        protected static readonly (string Ssid, int Rssi, string Password)[] Networks =
        {
            ("TalviRa-Home", -48, "talvira123"),
            ("Neighbour", -77, "secret"),
        };

        protected SimulatedLock(LockSettings settings, byte deviceType)
        {
            _deviceType = deviceType;
            ManufacturerId = settings.ManufacturerId.ToUpperInvariant();
            SetupMode = settings.SetupMode;
            CorrectSetupCode = Encoding.UTF8.GetBytes(settings.SetupCode ?? string.Empty);
            IsLocked = string.Equals(settings.State, "locked", StringComparison.OrdinalIgnoreCase);
        }

        public string ManufacturerId { get; }
        public string Address => string.Join(":", Enumerable.Range(0, 6).Select(i => ManufacturerId.Substring(i * 2, 2)));
        public abstract string Name { get; }
        public int Rssi => -60;
        public ushort CompanyId => 0x041A;
        public abstract IReadOnlyDictionary<Guid, Guid[]> Services { get; }

        public bool SetupMode { get; protected set; }
        public bool IsLocked { get; protected set; }
        protected byte[] CorrectSetupCode { get; }
        protected KeyPair Keys { get; } = PublicKeyBox.GenerateKeyPair();
        /// <summary>The app's public key, learnt only through setup.</summary>
        protected byte[] AppPublicKey { get; set; }
        protected abstract ushort AdvertisedState { get; }

        public byte[] ManufacturerData
        {
            get
            {
                var data = new List<byte>(Convert.FromHexString(ManufacturerId));
                data.Add(SetupMode ? SetupAllowed : (byte)0);
                data.AddRange(BitConverter.GetBytes(AdvertisedState));
                data.Add(_deviceType);
                return data.ToArray();
            }
        }

        /// <summary>
        /// The app may hold more than one connection to the lock (as Android allows); each gets what
        /// the lock sends. A link that has ended drops it, so only the last few links are kept.
        /// </summary>
        public void OnConnected(ISimulatedLink link)
        {
            lock (_links)
            {
                _links.Add(link);
                if (_links.Count > 4)
                {
                    _links.RemoveAt(0);
                }
            }
            Connected();
        }

        public void OnDisconnected()
        {
        }

        public void OnWrite(Guid service, Guid characteristic, byte[] value) => Later(() => Received(service, characteristic, value));

        protected virtual void Connected()
        {
        }

        protected abstract void Received(Guid service, Guid characteristic, byte[] value);

        protected void Notify(Guid service, Guid characteristic, byte[] value)
        {
            foreach (var link in Links())
            {
                link.Notify(service, characteristic, value);
            }
        }

        /// <summary>
        /// Reboot, factory reset and DFU mode: the lock drops the connection shortly after answering.
        /// </summary>
        protected void DropConnection() => Later(() =>
        {
            foreach (var link in Links())
            {
                link.Disconnect();
            }
        }, 100);

        private ISimulatedLink[] Links()
        {
            lock (_links)
            {
                return _links.ToArray();
            }
        }

        /// <summary>
        /// Runs the work after the earlier work, after a short radio delay.
        /// </summary>
        protected void Later(Action action, int delayMs = 5)
        {
            lock (_gate)
            {
                _work = _work.ContinueWith(async _ =>
                {
                    await Task.Delay(delayMs);
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"[{Name} {ManufacturerId}] {ex}");
                    }
                }).Unwrap();
            }
        }
    }
}
