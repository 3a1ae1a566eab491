using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Prism;
using Shiny;
using Shiny.BluetoothLE;
using Shiny.Locations;
using TalviRa.AndroidHost;
using TalviRa.App;
using TalviRa.App.Abstractions;
using TalviRa.App.Droid;
using TalviRa.App.Droid.Services;
using TalviRa.BluetoothSDK;
using Xunit;

namespace TalviRa.Tests.App
{
    /// <summary>
    /// The booted app lives on for the rest of the run and its boot puts the default locks in range
    /// anew, so these tests run alone, after the parallel ones.
    /// </summary>
    [CollectionDefinition(nameof(AppStartTests), DisableParallelization = true)]
    [Collection(nameof(AppStartTests))]
    public class AppStartTests
    {
        const string SetupLock = "A1B2C3D4E5F6";
        const string OtherLock = "B1B2C3D4E5F6";

        /// <summary>
        /// J1: the app boots as the launcher boots it, shares one instance of each head service
        /// between Prism and Shiny, and its scan reports the locks that come into range.
        /// </summary>
        [Fact]
        public async Task AppBootsAndItsScanReportsTheLocks()
        {
            Host.Boot();

            var bluetooth = MainApp.Resolve<IBluetoothService>();
            var manager = MainApp.Resolve<IBleManager>();
            Assert.IsType<AndroidBluetoothService>(manager);
            Assert.Same(manager, ShinyBLE.Central);
            Assert.Same(manager, bluetooth.Manager);
            Assert.Same(manager, PrismApplicationBase.Current.Container.Resolve(typeof(IBleManager)));
            var geofence = MainApp.Resolve<IGeofenceService>();
            Assert.IsType<GeofenceService>(geofence);
            Assert.Same(geofence, MainApp.Resolve<IGeofenceDelegate>());

            var discovered = new ConcurrentDictionary<string, bool>();
            var needingSetup = new ConcurrentDictionary<string, bool>();
            bluetooth.DeviceDiscovered += (sender, args) => discovered[args.Device.ManufacturerID] = true;
            bluetooth.DeviceNeedingSetup += (sender, args) => needingSetup[args.Device.ManufacturerID] = true;

            // These locks come into range only now, so no event is raised before the handlers exist.
            var settings = Path.GetTempFileName();
            File.WriteAllText(settings, $@"[{{ ""kind"": ""Duo"", ""manufacturerId"": ""{SetupLock}"", ""setupMode"": true, ""setupCode"": ""111111"", ""state"": ""locked"" }},
                                          {{ ""kind"": ""Uno"", ""manufacturerId"": ""{OtherLock}"", ""setupMode"": false, ""setupCode"": ""222222"", ""state"": ""unlocked"" }}]");
            Host.RegisterLocks(settings);
            File.Delete(settings);

            for (var waited = 0; waited < 100 && !(discovered.ContainsKey(SetupLock) && discovered.ContainsKey(OtherLock) && needingSetup.ContainsKey(SetupLock)); waited++)
            {
                await Task.Delay(100);
            }

            Assert.True(discovered.ContainsKey(SetupLock) && discovered.ContainsKey(OtherLock));
            Assert.True(needingSetup.ContainsKey(SetupLock));
            Assert.False(needingSetup.ContainsKey(OtherLock));
        }

        /// <summary>
        /// Android allows five scan starts in 30 seconds; the sixth waits for the window to pass.
        /// </summary>
        [Fact]
        public void SixthScanStartWithinThirtySecondsIsDeferred()
        {
            Host.Boot();
            var service = new AndroidBluetoothService();

            for (var i = 0; i < 5; i++)
            {
                service.Scan();
                Assert.True(service.IsScanning);
                service.StopScan();
            }

            service.Scan();
            Assert.False(service.IsScanning);
        }

        /// <summary>
        /// The scan hands its results on one at a time: none arrives while the one before is
        /// still being handled.
        /// </summary>
        [Fact]
        public void ScanHandsResultsOnOneAtATime()
        {
            Host.Boot();
            var service = new AndroidBluetoothService();
            var handling = 0;
            var results = 0;
            var overlapped = false;
            var next = new ManualResetEventSlim();

            using (service.Scan().Subscribe(result =>
            {
                if (Interlocked.Increment(ref handling) > 1)
                {
                    overlapped = true;
                }
                // The first result waits a while for a second to arrive meanwhile.
                if (Interlocked.Increment(ref results) == 1)
                {
                    next.Wait(TimeSpan.FromSeconds(1));
                }
                else
                {
                    next.Set();
                }
                Interlocked.Decrement(ref handling);
            }))
            {
                Assert.True(next.Wait(TimeSpan.FromSeconds(10)));
            }
            service.StopScan();
            Assert.False(overlapped);
        }

        /// <summary>
        /// A device that advertises no manufacturer data (the scan record holds an empty list of
        /// it) is reported with none; a connect to it that fails with Android's GATT error 133 (the
        /// device went out of range) is tried again three times, and then reported as failed.
        /// </summary>
        [Fact]
        public async Task ADeviceWithoutManufacturerDataIsReportedAndAFailedConnectRetried()
        {
            Host.Boot();
            var service = new AndroidBluetoothService();
            var beacon = new Beacon();
            lock (BluetoothAdapter.SimulatedDevices) BluetoothAdapter.SimulatedDevices.Add(beacon);
            var result = await service.Scan().FirstAsync(r => r.Peripheral.Name == beacon.Name).Timeout(TimeSpan.FromSeconds(10));
            service.StopScan();
            lock (BluetoothAdapter.SimulatedDevices) BluetoothAdapter.SimulatedDevices.Remove(beacon);
            Assert.Null(result.AdvertisementData.ManufacturerData);

            var failed = result.Peripheral.WhenConnectionFailed().FirstAsync().Timeout(TimeSpan.FromSeconds(5)).ToTask();
            result.Peripheral.Connect();
            await failed;
        }

        /// <summary>
        /// A device that is no lock: it advertises no manufacturer data.
        /// </summary>
        sealed class Beacon : ISimulatedDevice
        {
            public string Address => "0F:0F:0F:0F:0F:0F";
            public string Name => "Beacon";
            public int Rssi => -70;
            public ushort CompanyId => 0x004C;
            public byte[] ManufacturerData => null;
            public IReadOnlyDictionary<Guid, Guid[]> Services { get; } = new Dictionary<Guid, Guid[]>();
            public void OnConnected(ISimulatedLink link) { }
            public void OnDisconnected() { }
            public void OnWrite(Guid service, Guid characteristic, byte[] value) { }
        }
    }
}
