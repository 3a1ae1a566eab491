/*
 * Runs queued Bluetooth commands against one device, one at a time. Enqueue inserts into the
 * priority queue, whose CommandEnqueued event calls ObserveDevice. That call connects the device,
 * and once it is connected ExecuteNextCommand starts the head command on a worker task. The
 * command stays at the head until Command_OnCompleted or Command_OnFailure removes it, and those
 * handlers, like a device disconnect, loop back through ObserveDevice while commands remain.
 * IsExecuting is the shared flag that keeps a second command from starting. When the queue
 * empties, the device is disconnected unless StayConnected is set.
 */
using TalviRa.BluetoothSDK.Commands;
using TalviRa.BluetoothSDK.Events;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BluetoothCompletedEventArgs = TalviRa.BluetoothSDK.BluetoothCommandEventArgs;
using Enums = TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK
{
    public class CommandExecutor : ICommandExecutor
    {
        private readonly IBluetoothService _bluetoothService;
        private readonly IEncryptor _encryption;
        private readonly ICommandQueue _commandQueue;
        private readonly TalviRa.Abstractions.ILogger _logger;
        /// <summary>
        /// Makes the check-and-set of IsExecuting in ExecuteNextCommand atomic, so an enqueue and a
        /// connect event cannot both start a command; Command_OnCompleted also takes it while it
        /// removes the finished command.
        /// </summary>
        readonly object _executionLock = new object();

        private IBluetoothDevice _device;

        public CommandExecutor(TalviRa.Abstractions.ILogger logger, IBluetoothService bluetoothService, IBluetoothDevice device, IEncryptor encryption, TalviRa.App.Abstractions.IApplicationKeys applicationKeys)
        {
            _bluetoothService = bluetoothService;
            _logger = logger;
            _device = device;
            _encryption = encryption;
            // Each executor owns a queue for this device. Subscribing here means every Insert
            // triggers ObserveDevice, including the recovery commands this class inserts itself.
            _commandQueue = new CommandQueue(device);
            // The command error handler writes the lock's timestamp and the time drift into this
            // session.
            Session = new BluetoothSession(applicationKeys);
            _commandQueue.CommandEnqueued += OnCommandEnqueued;
        }

        public IBluetoothSession Session { get; set; }
        public bool StayConnected { get; set; }
        public bool IsExecuting { get; private set; }

        public void Enqueue(IBluetoothCommand command, CommandPriority priority = CommandPriority.Low)
        {
            _commandQueue.Insert(command, priority);
        }
        
        /// <summary>
        /// Drops every queued command, including one in flight, and clears IsExecuting so the next
        /// Enqueue can start at once. The device is disconnected unless StayConnected is true.
        /// </summary>
        public void Clear()
        {
            _logger.Verbose($"Clearing command queue for {_device.ManufacturerID}. Queue: {_commandQueue}");
            _commandQueue.Clear();
            IsExecuting = false;
            if (!StayConnected)
            {
                _device.Disconnect();
            }
        }

        /// <summary>
        /// Both lookups match the exact runtime type, so subclasses do not count. They enumerate
        /// the copy that CommandQueue hands out, not the live list.
        /// </summary>
        internal bool ContainsCommand(Type commandType) => _commandQueue.Any(x => x.GetType() == commandType);
        internal bool TryGetCommand(Type commandType, out IBluetoothCommand command)
            => (command = _commandQueue.FirstOrDefault(x => x.GetType() == commandType)) != null;

        private void OnCommandEnqueued(object sender, CommandEnqueuedEventArgs args) => ObserveDevice();
        /// <summary>
        /// A disconnect ends whatever was running, but that command is still at the head of the
        /// queue, so ObserveDevice reconnects and runs it again.
        /// </summary>
        private void Device_OnDisconnect(object sender, EventArgs e)
        {
            IsExecuting = false;
            if (_commandQueue.HasCommands)
            {
                ObserveDevice();
            }
        }
        private void Device_OnConnect(object sender, EventArgs e)
        {
            if(_commandQueue.HasCommands)
            {
                // Immediately execute next command
                ExecuteNextCommand();
            }
            else
            {
                // A connect with an empty queue has nothing to run, so Clear disconnects again
                // unless StayConnected is set.
                Clear();
            }
        }

        private void ObserveDevice()
        {
            // Each handler is removed before it is added, so there is exactly one subscription
            // however often this runs, and a connect event starts ExecuteNextCommand once.
            _device.OnConnect -= Device_OnConnect;
            _device.OnConnect += Device_OnConnect;

            _device.OnDisconnect -= Device_OnDisconnect;
            _device.OnDisconnect += Device_OnDisconnect;

            _device.Connect(true);

            // If the device is not yet connected, nothing runs now; Device_OnConnect starts the
            // command when a connect event arrives.
            if (_device.Peripheral?.Status == Shiny.BluetoothLE.ConnectionState.Connected)
            {
                ExecuteNextCommand();
            } 
        }
        private void ExecuteNextCommand()
        {
            _logger.Verbose($"{_device.ManufacturerID} - IsExecuting: {IsExecuting} Peripheral state: {_device.Peripheral?.Status} Queue: {_commandQueue}");
            // Only this test-and-set is under the lock: the first caller sets IsExecuting, and
            // every later caller returns until a handler clears it.
            lock (_executionLock)
            {
                if (IsExecuting || !_commandQueue.HasCommands)
                {
                    return;
                }

                IsExecuting = true;
            }

            // A device without DeviceInfo first gets a RequestBasicInfoCommand at First priority,
            // unless one already heads the queue. That Insert raises CommandEnqueued and re-enters
            // through ObserveDevice, but the nested call returns because IsExecuting is already
            // true.
            if (_device.DeviceInfo == null && !(_commandQueue.Peek() is RequestBasicInfoCommand))
            {
                _logger.Verbose($"Basic info is empty. Requesting from lock...");
                _commandQueue.Insert(new RequestBasicInfoCommand(this), CommandPriority.First);
            }

            // The head is read again because it may now be the basic-info request. Null means the
            // queue was cleared in between, so the flag is released.
            var command = _commandQueue.Peek();
            if (command == null)
            {
                IsExecuting = false;
                return;
            }

            // Handlers are hooked before Execute starts so an early completion or error is not
            // missed. Removing before adding keeps a retried command from calling a handler twice.
            SetupEventListeners(command);

            // Execute runs on the thread pool and this method returns at once. The command leaves
            // the queue only through Command_OnCompleted or Command_OnFailure.
            Task.Run(() => command?.Execute(_device, _bluetoothService, Session, _encryption));
        }

        private void SetupEventListeners(IBluetoothCommand command)
        {
            command.OnCompleted -= Command_OnCompleted;
            command.OnCompleted += Command_OnCompleted;

            command.OnFailure -= Command_OnFailure;
            command.OnFailure += Command_OnFailure;

            command.OnCommandError -= Command_OnCommandError;
            command.OnCommandError += Command_OnCommandError;
        }

        private void Command_OnCommandError(object sender, TalviRa.BluetoothSDK.Events.BluetoothCommandResponseFailedEventArgs args)
        {
            // Errors raised by any sender that is not a BluetoothCommand are ignored.
            var command = sender as Commands.BluetoothCommand;
            if (command == null)
            {
                return;
            }

            // A retried command is not taken out of the queue. It stays at the head and is
            // executed again after the recovery below.
            var retry = false;
            switch (args.Status)
            {
                case CommandResponseStatus.LocalTimeUnsynced:
                    retry = true;
                    // The lock's timestamp comes only from a ProtocolV1 header; any other protocol
                    // gives null and leaves Session unchanged. TimeDrift is lock time minus app
                    // time, so a lock 5 s ahead gives +5 s.
                    var timestamp = (args.CommandResponse.Header.Protocol as Messages.Protocols.ProtocolV1)?.Timestamp;
                    if(timestamp.HasValue)
                    {
                        Session.Timestamp = timestamp.Value;
                        Session.TimeDrift = timestamp.Value - DateTime.UtcNow;
                    }
					_logger.TrackEvent(TalviRa.Abstractions.AnalyticsEvent.LocalTimeOutOfSync, new Dictionary<TalviRa.Abstractions.AnalyticsKey, object>
                    {
                        { TalviRa.Abstractions.AnalyticsKey.ManufacturerId, _device.ManufacturerID },
                        { TalviRa.Abstractions.AnalyticsKey.Error, args.Status },
                        { TalviRa.Abstractions.AnalyticsKey.LockTime, timestamp?.ToUniversalTime().ToString("o") },
                        { TalviRa.Abstractions.AnalyticsKey.AppTime, DateTime.UtcNow.ToString("o") },
                        { TalviRa.Abstractions.AnalyticsKey.MessageTimestamp, args.CommandResponse.TimestampRespondedTo.ToUniversalTime().ToString("o") },
                        { TalviRa.Abstractions.AnalyticsKey.TimeDrift, Session.TimeDrift }
                    });
					break;

                case CommandResponseStatus.SequenceTooLow:
                    retry = true;
					_logger.TrackEvent(TalviRa.Abstractions.AnalyticsEvent.SequenceTooLow, new Dictionary<TalviRa.Abstractions.AnalyticsKey, object>
                    {
                        { TalviRa.Abstractions.AnalyticsKey.ManufacturerId, _device.ManufacturerID },
                        { TalviRa.Abstractions.AnalyticsKey.Error, args.Status },
                        { TalviRa.Abstractions.AnalyticsKey.SequenceExpected, Session.Sequence },
                        { TalviRa.Abstractions.AnalyticsKey.SequenceRespondedTo, args.CommandResponse.SequenceRespondedTo },
                        { TalviRa.Abstractions.AnalyticsKey.SequenceReceived, (args.CommandResponse.Header.Protocol as Messages.Protocols.ProtocolV1)?.Sequence  },
                    });
					break;

                case CommandResponseStatus.MissingChallenge:
                    retry = true;
                    // The check on the head keeps repeated MissingChallenge errors from stacking
                    // challenge requests. The Insert's nested ExecuteNextCommand returns because
                    // IsExecuting is still true, and the retry below then runs whatever heads the
                    // queue.
                    if (!(_commandQueue.Peek() is RequestChallengeCommand))
                    {
                        _commandQueue.Insert(new RequestChallengeCommand(), CommandPriority.First);
                    }
					break;

                default:
                    _logger.Warn($"Unhandled command error with status: {args.Status}");
					_logger.TrackEvent(TalviRa.Abstractions.AnalyticsEvent.UnhandledCommandError, new Dictionary<TalviRa.Abstractions.AnalyticsKey, object>
                    {
                        { TalviRa.Abstractions.AnalyticsKey.ManufacturerId, _device.ManufacturerID }, { TalviRa.Abstractions.AnalyticsKey.Error, args.Status }
                    });
                    // Disconnect after unhandled errors
                    _device.Disconnect();
                    // The command is failed and the whole queue dropped. Because retry stays
                    // false, nothing runs afterwards.
                    command.Fail(args);
                    Clear();
                    break;
            }

            // A retry clears the flag and runs the head again directly on the current connection,
            // without calling Connect.
            if (retry)
            {
                IsExecuting = false;
                ExecuteNextCommand();
            }
        }

        private void Command_OnFailure(object sender, IBluetoothCommandFailedEventArgs args)
        {
            _logger.Warn($"{sender.GetType().Name} - Command failed: {args.Message} \tMore commands?: {_commandQueue}");
            // A failure carrying an exception drops the whole queue. Any other failure, such as
            // GenericBluetoothCommandFailedEventArgs, removes only the failed command, and later
            // commands go on.
            switch (args)
            {
                case BluetoothCommandExceptionEventArgs exception:
                    Clear();
                    break;

                default:
                    if (sender is IBluetoothCommand failedCommand)
                    {
                        _commandQueue.Remove(failedCommand);
                    }
                    break;
            }

            IsExecuting = false;
            // ObserveDevice is called even when the queue is now empty. ExecuteNextCommand then
            // returns at once, and a later connect event reaches Device_OnConnect, which calls
            // Clear.
            ObserveDevice();
        }

        private void Command_OnCompleted(object sender, BluetoothCompletedEventArgs args)
        {
            var commandCompleted = args.Command.GetType().Name;
            var nextCommand = _commandQueue.Peek()?.GetType().Name ?? "No more commands";

            _logger.Info($"{_device.ManufacturerID} Completed: {commandCompleted}. Next: {nextCommand}");

            // Removal and flag reset happen together under the lock. Otherwise ExecuteNextCommand
            // could start while the finished command is still at the head and run it twice.
            lock (_executionLock)
            {
                _commandQueue.Remove(args.Command);
                IsExecuting = false;
            }

            // Remaining commands continue through ObserveDevice; an empty queue disconnects unless
            // StayConnected is set.
            if (_commandQueue.HasCommands)
            {
                ObserveDevice();
            }
            else if (!StayConnected)
            {
                _logger.Verbose($"No more bluetooth commands. Disconnecting");
                _device.Disconnect();
            }
        }
    }
}
