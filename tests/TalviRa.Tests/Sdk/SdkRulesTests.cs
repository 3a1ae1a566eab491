/*
 * Checks SDK rules that need no lock: the command queue's order and thread safety, reassembly of
 * chunked lock messages, what advertisement data reports, and which command class the factory
 * picks per device type. The static constructor makes sure a logger resolver exists before any SDK
 * type is touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using TalviRa.App.Utils.Mocks;
using TalviRa.BluetoothSDK;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.BluetoothSDK.Enumerations;
using TalviRa.BluetoothSDK.Models;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Protocol;
using Xunit;

namespace TalviRa.Tests.Sdk
{
    /// <summary>
    /// Rules the SDK jobs rest on that need no lock.
    /// </summary>
    public class SdkRulesTests
    {
        static SdkRulesTests()
        {
            // The SDK's static initialisers resolve the logger; keep a resolver another test set.
            try { BluetoothService.Resolve<TalviRa.Abstractions.ILogger>(); }
            catch { BluetoothService.SetResolver(type => type == typeof(TalviRa.Abstractions.ILogger) ? new MockLogger() : null); }
        }

        [Fact]
        public void QueueRunsByPriorityFifoWithinOneAndFirstAheadOfAll()
        {
            // Six commands of one type, told apart only by reference, so the order list shows
            // where each one landed.
            var queue = new CommandQueue(null);
            var (low1, high1, low2, medium, first, high2) = (new RequestChallengeCommand(), new RequestChallengeCommand(), new RequestChallengeCommand(), new RequestChallengeCommand(), new RequestChallengeCommand(), new RequestChallengeCommand());
            queue.Insert(low1, CommandPriority.Low);
            queue.Insert(high1, CommandPriority.High);
            // Inserted with no priority, low2 still ends up behind low1.
            queue.Insert(low2);
            queue.Insert(medium, CommandPriority.Medium);
            queue.Insert(first, CommandPriority.First);
            queue.Insert(high2, CommandPriority.High);

            var order = new List<IBluetoothCommand>();
            // Peek returns the head without removing it, and Complete removes it, so the loop runs
            // until the queue is empty.
            for (; queue.HasCommands; queue.Complete())
                order.Add(queue.Peek());

            Assert.Equal(new IBluetoothCommand[] { first, high1, high2, medium, low1, low2 }, order);
            // After being inserted as First, the command's Priority reads back as High.
            Assert.Equal(CommandPriority.High, first.Priority);
        }

        /// <summary>
        /// The app queues a command while the executor removes the one that finished, on other threads.
        /// </summary>
        [Fact]
        public void QueueKeepsEveryChangeMadeFromSeveralThreads()
        {
            var queue = new CommandQueue(null);
            var commands = Enumerable.Range(0, 50000).Select(_ => new RequestChallengeCommand()).ToArray();
            // Every thread inserts and removes only its own command. A lost update would leave
            // commands behind, or make ToString show an empty queue while the command is still in
            // it.
            System.Threading.Tasks.Parallel.ForEach(commands, command =>
            {
                queue.Insert(command);
                Assert.NotEqual("[]", queue.ToString());
                queue.Remove(command);
            });
            Assert.False(queue.HasCommands);
        }

        [Fact]
        public void MessageIsReassembledFromChunksAndARepeatedChunkDropped()
        {
            // A 44-byte message of two leading bytes followed by 1 to 42. Split into 20-byte
            // chunks, it fills chunks[0] to chunks[2].
            var message = new byte[] { 40, 0 }.Concat(Enumerable.Range(1, 42).Select(i => (byte)i)).ToArray();
            var chunks = message.ToChunks(20).ToList();
            var shortMessage = new byte[] { 3, 0, 100, 0, 9, 9, 9 };

            // chunks[1] arrives twice and the copy is dropped. The short message that follows the
            // full one comes out as a second message.
            var received = new[] { chunks[0], chunks[1], chunks[1], chunks[2], shortMessage }
                .ToObservable().AggregateUnoBytes().ToList().Wait();

            Assert.Equal(new[] { message, shortMessage }, received);
        }

        [Fact]
        public void AdvertisementTellsSetupModeStateAndDeviceType()
        {
            // The two advertisements share the first argument and differ in the payload bytes from
            // which the assertions read flag, state, type and id.
            var setup = new AdvertisementData(0x041A, new byte[] { 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0xF6, 1, 0x02, 0x01, 32 });
            var normal = new AdvertisementData(0x041A, new byte[] { 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0xF7, 0, 0x01, 0x00, 16 });

            Assert.True(setup.HasFlag(AdvertisementFlag.SetupAllowed));
            Assert.Equal(FridayDeviceType.Duo, setup.DeviceType);
            Assert.Equal(0x0102, setup.State);
            Assert.Equal("A1-B2-C3-D4-E5-F6", setup.ManufacturerId.Hex());
            Assert.False(normal.HasFlag(AdvertisementFlag.SetupAllowed));
            Assert.Equal(FridayDeviceType.Uno, normal.DeviceType);
            // The different payloads make the advertisements unequal.
            Assert.NotEqual(setup, normal);
        }

        [Fact]
        public void FactoryPicksTheDevicesImplementationAndRefusesOthers()
        {
            var factory = new BleCommandFactory(new MockLogger());

            // Duo and Uno get separate classes behind the same interface.
            Assert.IsType<TalviRa.BluetoothSDK.Commands.Duo.WriteLockStateCmd>(factory.Create<IWriteLockStateCmd>(FridayDeviceType.Duo));
            Assert.IsType<TalviRa.BluetoothSDK.Commands.Uno.WriteLockStateCmd>(factory.Create<IWriteLockStateCmd>(FridayDeviceType.Uno));
            Assert.IsType<TalviRa.BluetoothSDK.Commands.Duo.ReadCmd<ReadLockState>>(factory.CreateRead<ReadLockState>(FridayDeviceType.Duo));
            Assert.Throws<NotSupportedException>(() => factory.CreateWrite<WiFiSettings>(FridayDeviceType.Uno));
            Assert.Throws<NotSupportedException>(() => factory.Create<IMoveLockCmd>(FridayDeviceType.Uno));
            // DuoCore fails differently from Uno, with InvalidProgramException rather than
            // NotSupportedException.
            Assert.Throws<InvalidProgramException>(() => factory.Create<IWriteLockStateCmd>(FridayDeviceType.DuoCore));
        }
    }
}
