using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TalviRa.Abstractions.Exceptions;
using TalviRa.AndroidHost;
using TalviRa.App;
using TalviRa.App.Abstractions;
using TalviRa.BluetoothSDK;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.BluetoothSDK.Commands.Duo;
using WiFiState = TalviRa.BluetoothSDK.Enumerations.WiFiState;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Messages.Enumerations;
using MessageType = TalviRa.Protocol.MessageType;
using TalviRa.Protocol;
using TalviRa.Tests.App;
using Xunit;
using LockState = TalviRa.Enums.LockState;
using static TalviRa.Protocol.MoveProfile.Types;

namespace TalviRa.Tests.Duo
{
    /// <summary>
    /// The SDK's Duo commands from the booted app against simulated Duo locks, one lock a job.
    /// </summary>
    [Collection(nameof(AppStartTests))]
    public class DuoLockTests
    {
        const FridayDeviceType Duo = FridayDeviceType.Duo;
        const string Code = "123456";
        const string QueueLock = "D0E000000013", ReplyLock = "D0E000000113", InfoLock = "D0E000000014", SetupLock = "D0E000000015",
            ControlLock = "D0E000000016", WiFiLock = "D0E000000017", UnreadLock = "D0E000000117", MaintenanceLock = "D0E000000018",
            DfuLock = "D0E000000118", ResetLock = "D0E000000218";

        static IBluetoothService Bluetooth => MainApp.Resolve<IBluetoothService>();
        static IBleCommandFactory Factory => MainApp.Resolve<IBleCommandFactory>();
        static byte[] AppKey => MainApp.Resolve<IApplicationKeys>().KeyPair.PublicKey;

        /// <summary>
        /// The locks of J13-J18 come into range together, so one scan finds them all (Android allows
        /// five scan starts in 30 seconds).
        /// </summary>
        static readonly Lazy<bool> InRange = new Lazy<bool>(() =>
        {
            Host.Boot();
            Register(true, QueueLock, ReplyLock, InfoLock, SetupLock, ControlLock, WiFiLock, UnreadLock, MaintenanceLock, DfuLock, ResetLock);
            return true;
        });

        /// <summary>
        /// Brings locked Duo locks into range, each with a manufacturer id no other test uses.
        /// </summary>
        static void Register(bool setupMode, params string[] ids)
        {
            var settings = Path.GetTempFileName();
            File.WriteAllText(settings, "[" + string.Join(",", ids.Select(id =>
                $@"{{ ""kind"": ""Duo"", ""manufacturerId"": ""{id}"", ""setupMode"": {setupMode.ToString().ToLowerInvariant()}, ""setupCode"": ""{Code}"", ""state"": ""locked"" }}")) + "]");
            Host.RegisterLocks(settings);
            File.Delete(settings);
        }

        /// <summary>
        /// The device once the app's scan has found it.
        /// </summary>
        static async Task<IBluetoothDevice> Known(string id)
        {
            IBluetoothDevice device;
            for (var waited = 0; (device = Seen(Bluetooth, id)) == null; waited++)
            {
                await Task.Delay(waited < 600 ? 100 : throw new TimeoutException(id + " not found"));
            }
            return device;
        }

        /// <summary>
        /// The known device with that id, if any. The app's scan adds to the set on its own thread,
        /// so a copy taken meanwhile can fail or hold gaps; that counts as not seen yet.
        /// </summary>
        internal static IBluetoothDevice Seen(IBluetoothService bluetooth, string id)
        {
            try
            {
                return bluetooth.KnownDevices.ToArray().FirstOrDefault(d => d?.ManufacturerID == id);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// The device as a caller gets it: a miss starts a scan, which then finds it.
        /// </summary>
        static async Task<IBluetoothDevice> Find(string id) => Bluetooth.GetBluetoothDevice(id) ?? await Known(id);

        /// <summary>
        /// A found lock kept connected, its device info read and, if asked, set up with the app's key.
        /// </summary>
        static async Task<IBluetoothDevice> Ready(string id, bool setUp = true)
        {
            _ = InRange.Value;
            var device = await Find(id);
            device.PersistConnection();
            await Last(Factory.Create<IReadDeviceInfoCmd>(Duo).Execute(device));
            if (setUp)
            {
                await Last(Factory.Create<IStartSetupCmd>(Duo).SetAppPublicKey(AppKey).Execute(device));
                Assert.True(await Last(Factory.Create<ISendSetupCodeCmd>(Duo).SetCode(Encoding.UTF8.GetBytes(Code)).Execute(device)));
            }
            return device;
        }

        static Task<IList<T>> All<T>(IObservable<T> results) => results.Timeout(TimeSpan.FromSeconds(60)).ToList().ToTask();

        static async Task<T> Last<T>(IObservable<T> results) => (await All(results)).LastOrDefault();

        static Task<LockState> State(IBluetoothDevice device) => Last(Factory.Create<IReadLockStateCmd>(Duo).Execute(device));

        /// <summary>
        /// J11: the scan reports new locks, WhenDeviceDiscovered only those not in setup mode, and
        /// StopScan stops the radio's scan.
        /// </summary>
        [Fact]
        public async Task ScanDiscoversLocksAndStops()
        {
            Host.Boot();
            var discovered = new ConcurrentBag<string>();
            using var subscription = Bluetooth.WhenDeviceDiscovered.Subscribe(device => discovered.Add(device.ManufacturerID));
            Register(false, "D0E000000011");
            Register(true, "D0E000000112");
            await Bluetooth.StartScan();

            var ready = await Known("D0E000000011");
            var inSetup = await Known("D0E000000112");

            Assert.Contains("D0E000000011", discovered);
            Assert.DoesNotContain("D0E000000112", discovered);
            Assert.Equal((Duo, false, LockState.Secure), (ready.DeviceType, ready.IsInSetupMode, (LockState)ready.AdvertisementData.State));
            Assert.True(inSetup.IsInSetupMode);
            Bluetooth.StopScan();
            Assert.False(Bluetooth.Manager.IsScanning);
        }

        /// <summary>
        /// J12: a discovered lock's manufacturer id is stored with its device id; a lookup of a
        /// device the app has not met misses and starts a scan that then finds it. GetKnownDevice
        /// fails for an unknown id, and for a stored one because the head's GetKnownPeripheral
        /// reports no peripherals.
        /// </summary>
        [Fact]
        public async Task KnownDevicesAreStoredAndLookedUp()
        {
            Host.Boot();
            const string id = "D0E000000012";
            var discovered = new TaskCompletionSource<IBluetoothDevice>();
            Bluetooth.DeviceDiscovered += (sender, args) => { if (args.Device.ManufacturerID == id) discovered.TrySetResult(args.Device); };
            Bluetooth.StopScan();
            Register(true, id);

            Assert.Null(Bluetooth.GetBluetoothDevice(id));
            var device = (BluetoothDevice)await discovered.Task.WaitAsync(TimeSpan.FromSeconds(60));

            var stored = JsonConvert.DeserializeObject<Dictionary<string, Guid>>(await MainApp.Resolve<IStorage>().Get(StorageKey.KnownDevices));
            Assert.Equal(device.Id, stored[id]);
            var unknown = await Assert.ThrowsAsync<GetKnownDeviceException>(() => Bluetooth.GetKnownDevice("D0E0000000FF").ToTask());
            Assert.EndsWith(nameof(GetKnownDeviceException.Steps.NoPeripheralForGivenManufacturerId), unknown.Message);
            var known = await Assert.ThrowsAsync<GetKnownDeviceException>(() => Bluetooth.GetKnownDevice(id).ToTask());
            Assert.EndsWith(nameof(GetKnownDeviceException.Steps.DeviceNotFoundUsingKnownPeripheral), known.Message);
        }

        /// <summary>
        /// J13: commands queued together while disconnected run one at a time, First before High
        /// before Low and Low in order (so the setup code follows StartSetup); PersistConnection
        /// keeps the link after the queue drains, and without it the device disconnects.
        /// </summary>
        [Fact]
        public async Task QueueRunsByPriorityAndDisconnectsWhenDrained()
        {
            _ = InRange.Value;
            var device = await Find(QueueLock);
            device.PersistConnection();
            var order = new ConcurrentQueue<string>();
            Task<T> Track<T>(string name, IObservable<T> results) => Last(results.Do(_ => { }, () => order.Enqueue(name)));

            var code = Track("code", Factory.Create<ISendSetupCodeCmd>(Duo).SetCode(Encoding.UTF8.GetBytes(Code)).Execute(device));
            var state = Track("state", Factory.Create<IReadLockStateCmd>(Duo).Execute(device));
            var start = Track("start", Factory.Create<IStartSetupCmd>(Duo).SetAppPublicKey(AppKey).Execute(device));
            var info = Track("info", Factory.Create<IReadDeviceInfoCmd>(Duo).Execute(device));
            await Task.WhenAll(code, state, start, info);

            Assert.Equal(new[] { "info", "start", "code", "state" }, order);
            Assert.True(await code);
            Assert.Equal(LockState.Secure, await state);
            await Task.Delay(2000);
            Assert.True(device.Alive());

            // A send to a device whose link was cleared fails at once.
            var cleared = new BluetoothDevice(new TalviRa.App.Utils.Mocks.MockLogger(), null, device.Peripheral, device.AdvertisementData, Bluetooth, null) { Peripheral = null };
            Assert.False(await cleared.SendAsync(new byte[] { 1 }).WaitAsync(TimeSpan.FromSeconds(10)));

            device.StopPersistantConnection();
            var dropped = device.OnDisconnected.FirstAsync().Timeout(TimeSpan.FromSeconds(10)).ToTask();
            await Last(Factory.Create<IIdentifyAccessoryCmd>(Duo).Execute(device));
            await dropped;
            Assert.False(device.Alive());
        }

        /// <summary>
        /// A queued command hears only the replies of its own run: device info queued First while
        /// Identify runs is not answered by Identify's reply, and every queued command completes.
        /// </summary>
        [Fact]
        public async Task QueuedCommandHearsOnlyItsOwnReplies()
        {
            var device = await Ready(ReplyLock);

            var identify = Last(Factory.Create<IIdentifyAccessoryCmd>(Duo).Execute(device));
            var state = Last(Factory.Create<IReadLockStateCmd>(Duo).Execute(device));
            var info = await Last(Factory.Create<IReadDeviceInfoCmd>(Duo).Execute(device));

            Assert.Equal(32, info.PublicKey.Length);
            await identify;
            Assert.Equal(LockState.Secure, await state);
            device.ResetCommandQueue();
        }

        /// <summary>
        /// J14: the version from the raw "b" reply, the device info (whose key the device keeps),
        /// and the debug line as debug info and as calibration angles.
        /// </summary>
        [Fact]
        public async Task DeviceInfoVersionDebugInfoAndCalibration()
        {
            _ = InRange.Value;
            var device = await Find(InfoLock);
            device.PersistConnection();

            var version = await Last(Factory.CheckVersion(device));
            var info = await Last(Factory.Create<IReadDeviceInfoCmd>(Duo).Execute(device));
            var debug = await Last(Factory.Create<IReadDebugInfoCmd>(Duo).Execute(device));
            var calibration = await Last(Factory.Create<IReadCalibrationCmd>(Duo).Execute(device));

            Assert.Equal((3u, 9u, 0u, 2u), (version.Major, version.Minor, version.Build, version.Bootloader));
            Assert.Equal((4u, 256u, 32), (info.Bootloader, info.Softdevice, info.PublicKey.Length));
            Assert.Same(info, device.DeviceInfo);
            Assert.Equal((-70, -70, 70, 87, "3.9.0", WiFiState.Off), (debug.Angle, debug.SecureAngle, debug.UnsecureAngle, debug.Battery, debug.Version, debug.WiFiState));
            Assert.Equal((-70, -70, 70), calibration);
            device.ResetCommandQueue();
        }

        /// <summary>
        /// J15: setup with the app's key; a wrong code is refused, the right one accepted, and the
        /// lock then refuses to start setup again.
        /// </summary>
        [Fact]
        public async Task SetupRefusesAWrongCodeAndTakesTheRightOne()
        {
            var device = await Ready(SetupLock, setUp: false);

            await Last(Factory.Create<IStartSetupCmd>(Duo).SetAppPublicKey(AppKey).Execute(device));
            Assert.False(await Last(Factory.Create<ISendSetupCodeCmd>(Duo).SetCode(Encoding.UTF8.GetBytes("000000")).Execute(device)));
            Assert.True(await Last(Factory.Create<ISendSetupCodeCmd>(Duo).SetCode(Encoding.UTF8.GetBytes(Code)).Execute(device)));
            await Assert.ThrowsAsync<DeviceNotInSetupModeException>(() => Last(Factory.Create<IStartSetupCmd>(Duo).SetAppPublicKey(AppKey).Execute(device)));
            device.ResetCommandQueue();
        }

        /// <summary>
        /// J16: unlock, lock and a precise angle report the motor's angle and current until it
        /// stops; a move streams live states; the move profile written reads back through the
        /// generic read, and the generic write and motor settings are confirmed.
        /// </summary>
        [Fact]
        public async Task LockControl()
        {
            var device = await Ready(ControlLock);

            var unlock = await All(Factory.Create<IWriteLockStateCmd>(Duo).SetDesiredState(LockState.Unsecure).Execute(device));
            Assert.Equal(LockState.Unsecure, await State(device));
            var locking = await All(Factory.Create<IWriteLockStateCmd>(Duo).SetDesiredState(LockState.Secure).Execute(device));
            Assert.Equal(LockState.Secure, await State(device));
            var precise = (WriteLockStateCmd)Factory.Create<IWriteLockStateCmd>(Duo);
            precise.Init(LockOperation.Precise);
            precise.Init(45);
            var angle = await All(precise.Execute(device));
            Assert.True(unlock.Count > 2 && unlock.SkipLast(1).All(reading => reading.ActualPosition > 0));
            Assert.Equal(((70, 0), (-70, 0), (45, 0)), (unlock.Last(), locking.Last(), angle.Last()));

            var live = await All(Factory.Create<IMoveLockCmd>(Duo).SetAngle(-45).Execute(device));
            Assert.True(live.Count > 2);
            Assert.Equal(LockState.Secure, await State(device));

            var profile = new MoveProfile { SecureInstruction = new MoveInstruction { MoveType = MoveInstruction.Types.MoveType.EndStop, HoldDelayMs = 500 }, UnsecureInstruction = new MoveInstruction() };
            await Last(Factory.Create<IWriteMoveProfileCmd>(Duo).SetMoveInstruction(LockState.Secure, profile.SecureInstruction).SetMoveInstruction(LockState.Unsecure, profile.UnsecureInstruction).Execute(device));
            Assert.Equal(profile, await Last(Factory.CreateRead<MoveProfile>(Duo).Execute(device)));
            await Last(Factory.Create<IWriteLockMotorSettingsCmd>(Duo).SetSettings(new LockMotorSettings()).Execute(device));
            await Last(Factory.CreateWrite<MoveProfile>(Duo).SetMessage(new MoveProfile()).Execute(device));
            Assert.Equal(new MoveProfile(), await Last(Factory.CreateRead<MoveProfile>(Duo).Execute(device)));
            device.ResetCommandQueue();
        }

        /// <summary>
        /// J17: Wi-Fi on without and with a network, the scan's access points, a refused and an
        /// accepted network, ping, mode, OTA update (refused once Wi-Fi is off), settings, off.
        /// </summary>
        [Fact]
        public async Task WiFi()
        {
            // Before the lock's key is read nothing can be sealed for it, and the caller hears so.
            _ = InRange.Value;
            var unread = await Find(UnreadLock);
            unread.PersistConnection();
            Assert.IsType<Sodium.Exceptions.KeyOutOfRangeException>(await Record.ExceptionAsync(() => Last(Factory.Create<IWiFiSetModeCmd>(Duo).Mode(1).Execute(unread))));
            var device = await Ready(WiFiLock);
            // A Wi-Fi text command queued behind a debug read passes over that read's lines.
            async Task<T> BehindDebugRead<T>(Func<IObservable<T>> command)
            {
                var debug = Last(Factory.Create<IReadDebugInfoCmd>(Duo).Execute(device));
                var result = await Last(command());
                await debug;
                return result;
            }

            Assert.False(await Last(Factory.Create<IWiFiEnableCmd>(Duo).Execute(device)));
            var networks = await All(Factory.Create<IWiFiScanCmd>(Duo).Execute(device));
            Assert.Equal(new[] { ("TalviRa-Home", -48), ("Neighbour", -77) }, networks.Select(n => (n.SSID, n.RSSI)));
            await Assert.ThrowsAnyAsync<Exception>(() => Last(Factory.Create<IWiFiSetupCmd>(Duo).Init("TalviRa-Home", "wrong").Execute(device)));
            await Assert.ThrowsAnyAsync<Exception>(() => Last(Factory.Create<IWiFiPingCmd>(Duo).Execute(device)));
            await BehindDebugRead(() => Factory.Create<IWiFiSetupCmd>(Duo).Init("TalviRa-Home", "talvira123").Execute(device));
            Assert.True(await BehindDebugRead(() => Factory.Create<IWiFiEnableCmd>(Duo).Execute(device)));
            Assert.Equal(48, await Last(Factory.Create<IWiFiPingCmd>(Duo).Execute(device)));
            await Last(Factory.Create<IWiFiSetModeCmd>(Duo).Mode(1).Execute(device));
            var firmware = new Uri("https://firmware.talvira.invalid/duo.bin");
            await Last(Factory.Create<IWiFiUpdateCmd>(Duo).SetFirmwareUrl(firmware).Execute(device));
            await Last(Factory.Create<IWiFiWriteSettingsCmd>(Duo).SetSettings(new WiFiSettings { Ssid = "Neighbour", Password = "secret" }).Execute(device));
            await BehindDebugRead(() => Factory.Create<IWiFiDisableCmd>(Duo).Execute(device));
            await Assert.ThrowsAnyAsync<Exception>(() => Last(Factory.Create<IWiFiUpdateCmd>(Duo).SetFirmwareUrl(firmware).Execute(device)));
            device.ResetCommandQueue();
        }

        /// <summary>
        /// J18: identify, a raw text command, a relayed message and its answer, a device test; reboot,
        /// DFU mode and factory reset each complete when the lock drops the link, and the reset lock
        /// advertises setup mode.
        /// </summary>
        [Fact]
        public async Task MaintenanceAndRelay()
        {
            var device = await Ready(MaintenanceLock);

            await Last(Factory.Create<IIdentifyAccessoryCmd>(Duo).Execute(device));
            Assert.Equal("w0>0", await Last(Factory.Create<IWriteRawCmd>(Duo).Init("W0").Execute(device)));
            byte[] answer = null;
            await Last(Factory.Create<IRelayMessageCmd>(Duo)
                .SetDataSource(() => Task.FromResult(new ReadRequest { Type = MessageType.DeviceInfo }.WrapAndSerialize()))
                .OnDataFromDevice(data => Task.FromResult((answer = data) != null))
                .Execute(device));
            Assert.Equal(device.DeviceInfo.PublicKey, ((DeviceInfo)MessageSerializer.DeserializeAndUnwrapMessage(answer)).PublicKey.ToByteArray());
            await Last(Factory.Create<IExecuteDeviceTestCmd>(Duo).Execute(device));

            await Last(Factory.Create<IRebootCmd>(Duo).Execute(device));
            device.ResetCommandQueue();
            var dfu = await Ready(DfuLock);
            await Last(Factory.Create<IEnterDfuModeCmd>(Duo).Execute(dfu));
            dfu.ResetCommandQueue();
            var reset = await Ready(ResetLock);
            await Last(Factory.Create<IFactoryResetCmd>(Duo).Execute(reset));
            for (var waited = 0; waited < 600 && !reset.IsInSetupMode; waited++)
            {
                await Task.Delay(100);
            }
            Assert.True(reset.IsInSetupMode);
            reset.ResetCommandQueue();
        }
    }
}
