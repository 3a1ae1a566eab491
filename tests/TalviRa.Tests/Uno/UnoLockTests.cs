using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using Shiny;
using TalviRa.AndroidHost;
using TalviRa.App;
using TalviRa.App.Abstractions;
using TalviRa.BluetoothSDK;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.Messages;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;
using TalviRa.Tests.App;
using Xunit;
using LockState = TalviRa.Enums.LockState;

namespace TalviRa.Tests.Uno
{
    /// <summary>
    /// The SDK's Uno commands run through the booted app against simulated Uno locks, one lock a job.
    /// </summary>
    [Collection(nameof(AppStartTests))]
    public class UnoLockTests
    {
        const string Code = "654321";
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(60);

        static byte[] AppKey => MainApp.Resolve<IApplicationKeys>().KeyPair.PublicKey;
        static IBleCommandFactory Factory => MainApp.Resolve<IBleCommandFactory>();

        /// <summary>
        /// Brings this class's Uno locks (all in setup mode) into range together and waits until the
        /// app's scan has found them all, so that no test needs a scan start of its own (Android
        /// allows five in 30 seconds). Each test then takes its lock as a caller does.
        /// </summary>
        static readonly Lazy<Task<IBluetoothService>> InRange = new Lazy<Task<IBluetoothService>>(async () =>
        {
            Host.Boot();
            var bluetooth = MainApp.Resolve<IBluetoothService>();
            var found = new ConcurrentDictionary<string, bool>();
            bluetooth.DeviceDiscovered += (sender, args) => found[args.Device.ManufacturerID] = true;
            var settings = Path.GetTempFileName();
            File.WriteAllText(settings, "[" + string.Join(",", Locks.Select(id => $@"{{ ""kind"": ""Uno"", ""manufacturerId"": ""{id}"", ""setupMode"": true, ""setupCode"": ""{Code}"", ""state"": ""unlocked"" }}")) + "]");
            Host.RegisterLocks(settings);
            File.Delete(settings);
            bluetooth.GetBluetoothDevice(Locks[0]);
            for (var waited = 0; waited < 600 && !Locks.All(found.ContainsKey); waited++)
            {
                await Task.Delay(100);
            }
            return bluetooth;
        });

        static readonly string[] Locks = { "0E0000000019", "0E0000000020", "0E0000000021", "0E0000000022", "0E0000000023" };

        static async Task<IBluetoothDevice> Discover(string id)
        {
            var device = (await InRange.Value).GetBluetoothDevice(id);
            device.PersistConnection();
            return device;
        }

        /// <summary>
        /// A lock that knows the app's key.
        /// </summary>
        static async Task<IBluetoothDevice> SetUp(string id)
        {
            var device = await Discover(id);
            Assert.True(await Run(device, new SetupRequestCommand(AppKey)));
            Assert.True(await Run(device, new SendSetupCodeCommand(Encoding.UTF8.GetBytes(Code))));
            return device;
        }

        /// <summary>
        /// Queues the command and tells whether it completed (true) or failed (false).
        /// </summary>
        static async Task<bool> Run(IBluetoothDevice device, IBluetoothCommand command)
        {
            var result = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            command.OnCompleted += (sender, args) => result.TrySetResult(true);
            command.OnFailure += (sender, args) => result.TrySetResult(false);
            device.EnqueueCommand(command);
            return await result.Task.WaitAsync(Wait);
        }

        /// <summary>
        /// J19: basic info comes before the first command, a challenge request sets the challenge,
        /// and each status the lock recovers from is met by the fix and the same command again.
        /// </summary>
        [Fact]
        public async Task BasicInfoFirstChallengeAndRecoveryFromEachStatus()
        {
            var device = await Discover("0E0000000019");
            Assert.Null(device.DeviceInfo);
            Assert.True(await Run(device, new SetupRequestCommand(AppKey)));
            Assert.Equal(FridayDeviceType.Uno, device.DeviceType);
            Assert.True(await Run(device, new SendSetupCodeCommand(Encoding.UTF8.GetBytes(Code))));

            Assert.Equal(0UL, device.Session.Challenge);
            Assert.True(await Run(device, new RequestChallengeCommand()));
            Assert.NotEqual(0UL, device.Session.Challenge);

            var cases = new (CommandResponseStatus, Action, BluetoothCommand)[]
            {
                (CommandResponseStatus.LocalTimeUnsynced, () => device.Session.TimeDrift = TimeSpan.FromHours(2), new StartFirmwareUpdateCommand((FirmwareType)1, 2, 0, 100, 7)),
                (CommandResponseStatus.SequenceTooLow, () => device.Session.Sequence = 0, new WiFiRequestStatusCommand()),
                (CommandResponseStatus.MissingChallenge, () => device.Session.Challenge = 0, new ConfigurationStepCommand((ConfigurationStep)1)),
            };
            foreach (var (status, spoil, command) in cases)
            {
                // A late reply to the previous command would set the session anew after the spoil.
                await Task.Delay(500);
                spoil();
                var errors = new List<CommandResponseStatus>();
                command.OnCommandError += (sender, args) => errors.Add(args.Status);
                Assert.True(await Run(device, command));
                Assert.Equal(new[] { status }, errors);
            }
            Assert.False(device.IsTimeInvalid);
            device.ResetCommandQueue();
        }

        /// <summary>
        /// J20: lock and unlock read back, a configuration step (both commands), and a setting
        /// written and read back.
        /// </summary>
        [Fact]
        public async Task LockUnlockStateAndConfiguration()
        {
            var device = await SetUp("0E0000000020");
            foreach (var state in new[] { LockState.Secure, LockState.Unsecure })
            {
                Assert.True(await Run(device, Factory.Create<IWriteLockStateCmd>(FridayDeviceType.Uno).SetDesiredState(state)));
                Assert.Equal(state, await Factory.Create<IReadLockStateCmd>(FridayDeviceType.Uno).Execute(device).Timeout(Wait));
            }

            Assert.True(await Run(device, new ConfigurationStepCommand((ConfigurationStep)2)));
            Assert.True(await Run(device, Factory.Create<IWriteConfigurationCmd>(FridayDeviceType.Uno).Init((ConfigurationStep)3)));
            Assert.True(await Run(device, new ReadWriteConfigurationCommand(ReadWriteConfiguration.Write, (ConfigurationParameter)5, new byte[] { 7, 8 })));
            var read = new ReadWriteConfigurationCommand(ReadWriteConfiguration.Read, (ConfigurationParameter)5);
            byte[] value = null;
            read.OnReceivedResponseMessage += (sender, response) => value = response.Value;
            Assert.True(await Run(device, read));
            Assert.Equal(new byte[] { 7, 8 }, value);
            device.ResetCommandQueue();

            // A seal whose nonce starts like a CommandResponse of an unknown protocol (9) is still opened.
            var lookalike = new TalviRa.Tests.Messages.MessagesTests.ZeroNonceEncryptor { Nonce = new byte[] { 1, 0, 9, 0 }.Concat(new byte[20]).ToArray() };
            var reply = new Envelope(KeyID.AdminApp, new LockStateResponseMessage(new ProtocolV2(9, new byte[ProtocolV2.ChallengeLength]), TalviRa.Messages.Enumerations.LockState.Locked))
                .ToEncryptedBytes(lookalike, MainApp.Resolve<IApplicationKeys>().KeyPair.PrivateKey, device.DeviceInfo.PublicKey);
            Assert.IsType<LockStateResponseMessage>(new EnvelopeReceivedEventArgs((BluetoothDevice)device, reply).Parsed);
        }

        /// <summary>
        /// J21: setup only in setup mode, HomeKit enter-setup puts the lock back in it, the HomeKit
        /// write completes, and a wrong code is refused (which ends the session).
        /// </summary>
        [Fact]
        public async Task SetupAndHomeKit()
        {
            var device = await SetUp("0E0000000021");
            Assert.False(await Run(device, new SetupRequestCommand(AppKey)));

            Assert.True(await Run(device, new HKEnterSetupCommand()));
            Assert.True(await Run(device, new HomeKitSetupCommand()));
            Assert.True(await Run(device, new SetupRequestCommand(AppKey)));
            Assert.False(await Run(device, new SendSetupCodeCommand(Encoding.UTF8.GetBytes("000000"))));
            device.ResetCommandQueue();
        }

        /// <summary>
        /// J22: a Wi-Fi scan reports each network the lock sees (a second scan's networks reach only
        /// the second), the status is read, and a firmware update is started and resumed.
        /// </summary>
        [Fact]
        public async Task WiFiAndFirmwareUpdate()
        {
            var device = await SetUp("0E0000000022");
            var scan = new WiFiScanCommand();
            var networks = new ConcurrentQueue<string>();
            scan.WiFiDiscovered += (sender, args) => networks.Enqueue($"{args.SSID} {args.RSSI}");
            Assert.True(await Run(device, scan));
            var again = new WiFiScanCommand();
            var networksAgain = new ConcurrentQueue<string>();
            again.WiFiDiscovered += (sender, args) => networksAgain.Enqueue($"{args.SSID} {args.RSSI}");
            Assert.True(await Run(device, again));

            var status = new WiFiRequestStatusCommand();
            WiFiStatusResponseMessage response = null;
            status.OnReceivedResponse += (sender, message) => response = message;
            Assert.True(await Run(device, status));
            Assert.Equal((byte)3, response.Status);
            Assert.Equal(new[] { "TalviRa-Home -48", "Neighbour -77" }, networks);
            Assert.Equal(networks, networksAgain);

            Assert.True(await Run(device, new StartFirmwareUpdateCommand((FirmwareType)1, 2, 0x1000, 4096, 0xBEEF)));
            Assert.True(await Run(device, new ResumeFirmwareUploadCommand((FirmwareType)1, 2, 0x1000, 4096, 0xBEEF, 2048)));
            device.ResetCommandQueue();
        }

        /// <summary>
        /// J23: what the lock addresses to a server reaches the caller's relay, both during another
        /// command (through the SDK's resolver) and for the relay command; the server's own envelope
        /// gets the lock's raw answer.
        /// </summary>
        [Fact]
        public async Task ServerMessagesReachTheCallersRelay()
        {
            Host.Boot();
            var relay = new Relay();
            BluetoothService.SetResolver(type => type == typeof(IMessageRelay) ? relay : ShinyHost.Provider.GetService(type));
            try
            {
                var device = await SetUp("0E0000000023");
                var (from, setupCompleted) = Assert.Single(relay.Received);
                Assert.Equal(device.ManufacturerID, from);
                Assert.Equal(EventStatus.SetupCompleted, Assert.IsType<EventReportMessage>(MessageFactory.Parse(setupCompleted.SubArray(4))).Status);

                var serverEnvelope = new Envelope((KeyID)7, new ChallengeRequestMessage(new ProtocolV2(1, new byte[ProtocolV2.ChallengeLength]))).ToBytes();
                var own = new Relay();
                Assert.True(await Run(device, new RelayServerMessageCommand(own, serverEnvelope)));
                Assert.Equal((ushort)7, BitConverter.ToUInt16(Assert.Single(own.Received).Data, 2));

                var direct = new ServerEncryptedEnvelopeCommand(Convert.ToBase64String(serverEnvelope));
                byte[] answer = null;
                direct.OnReceivedResponse += (sender, data) => answer = data;
                Assert.True(await Run(device, direct));
                Assert.Equal((ushort)7, BitConverter.ToUInt16(answer, 2));
                Assert.Single(relay.Received);
                device.ResetCommandQueue();
            }
            finally
            {
                BluetoothService.SetResolver(type => ShinyHost.Provider.GetService(type));
            }
        }

        class Relay : IMessageRelay
        {
            public ConcurrentQueue<(string From, byte[] Data)> Received { get; } = new ConcurrentQueue<(string, byte[])>();

            public Task<bool> RelayMessageFromLock(string manufacturerId, byte[] data)
            {
                Received.Enqueue((manufacturerId, data));
                return Task.FromResult(true);
            }
        }
    }
}
