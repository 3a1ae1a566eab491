/*
 * Base class for one request/response exchange with a lock over Bluetooth. Execute stores the
 * device, session and encryptor, subscribes OnReceiveData to the device, counts the attempt and
 * runs the subclass's Run on the thread pool to send the request. Replies arrive through
 * OnReceiveData. It relays frames addressed to the server and parses the rest. It then copies
 * sequence, challenge and timestamp into the shared session and passes the message to
 * HandleMessage. Subclasses end the exchange by calling Complete or Fail; both detach the handler
 * and raise OnCompleted or OnFailure.
 */
using TalviRa.Abstractions;
using TalviRa.App.Exceptions;
using TalviRa.BluetoothSDK.Events;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;
using System;
using System.Reactive;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK.Commands
{
    public abstract class BluetoothCommand : IBluetoothCommand
    {
        /// <summary>
        /// Set by the first Complete, so OnCompleted is raised at most once per instance.
        /// </summary>
        private bool _completed = false;
        /// <summary>
        /// Counts calls to Execute that pass the limit check. Nothing here resets it, so one
        /// instance allows RetryCount attempts over its whole lifetime.
        /// </summary>
        private uint _retryCount = 0;

        protected ILogger Logger { get; }

        public BluetoothCommand()
        {
            // Resolved from BluetoothService at construction, so an ILogger must be resolvable
            // before any command is created.
            Logger = BluetoothService.Resolve<ILogger>();
        }

        public event EventHandler<BluetoothCommandEventArgs> OnCompleted;
        public event EventHandler<IBluetoothCommandFailedEventArgs> OnFailure;
        public event EventHandler<BluetoothCommandResponseFailedEventArgs> OnCommandError;

        public CommandPriority Priority { get; set; }
        public IBluetoothDevice Device { get; private set; }
        protected IBluetoothSession Session { get; private set; }
        protected IEncryptor Encryptor { get; private set; }

        /// <summary>
        /// With the default of 3, calls made with the counter at 0, 1 and 2 run, and the fourth
        /// call fails with "Failed after 3 tries".
        /// </summary>
        protected virtual uint RetryCount => 3;

        public async Task Execute(IBluetoothDevice device, IBluetoothService service, IBluetoothSession session, IEncryptor encryption)
        {
            Logger.Verbose($"{device.ManufacturerID} executing {GetType().Name}. Attempt: {_retryCount}");
            Device = device;
            Session = session;
            Encryptor = encryption;
            // Removes any handler an earlier attempt left on this device, so retries never
            // subscribe OnReceiveData twice.
            CleanUp();

            Device.OnDataReceived += OnReceiveData;

            // The handler is attached before this check; Fail detaches it again.
            if (_retryCount >= RetryCount)
            {
                Fail($"Failed after {_retryCount} tries");
                return;
            }

            _retryCount++;

            try
            {
                // Only MissingKeysException is turned into a failure event; any other exception
                // from Run propagates to whoever awaits Execute.
                await Task.Run(Run);
            }
            catch (MissingKeysException ex)
            {
                Fail(ex);
            }
        }

        /// <summary>
        /// Runs the command again at once, e.g. after the lock asked for a new challenge. It counts
        /// as one more attempt.
        /// </summary>
        public IObservable<Unit> Start(IBluetoothDevice device)
            => Execute(device, null, device.Session, Encryptor ?? BluetoothService.Resolve<IEncryptor>()).ToObservable();

        protected abstract Task Run();

        internal void Fail(String errorMessage)
        {
            CleanUp();
            OnFailure?.Invoke(this, new GenericBluetoothCommandFailedEventArgs(errorMessage));
        }

        internal void Fail(IBluetoothCommandFailedEventArgs args)
        {
            CleanUp();
            OnFailure?.Invoke(this, args);
        }

        internal void Fail(Exception ex)
        {
            CleanUp();
            OnFailure?.Invoke(this, new BluetoothCommandExceptionEventArgs(ex));
        }

        protected void Complete()
        {
            if (_completed)
            {
                return;
            }

            _completed = true;
            CleanUp();
            OnCompleted?.Invoke(this, new BluetoothCommandEventArgs(this, Device));
        }

        protected virtual void HandleMessage(IMessage message)
        {
        }

        protected virtual void OnReceiveData(object sender, EnvelopeReceivedEventArgs args)
        {
            // The first two bytes are read as a length that should equal the frame length minus 4,
            // e.g. 16 for a 20-byte frame. A mismatch is only logged and processing continues.
            if (BitConverter.ToUInt16(args.Data, 0) != args.Data.Length - 4)
            {
                Logger.Debug($"Data length was unexpected. Data: {args.Data.Hex()}");
            }

            // Frames addressed to the server are forwarded instead of parsed, except by the relay
            // command itself, and HandleMessage is not called for them.
            if (MessageFactory.IsForServer(args.Receiver) && this is not RelayServerMessageCommand)
            {
                Logger.Debug("Command received data for server.");

                try
                {
                    // When no relay is registered the call is skipped. Relay errors are reported
                    // and swallowed, so they never fail the command.
                    BluetoothService.Resolve<IMessageRelay>()?.RelayMessageFromLock(Device.ManufacturerID, args.Data);
                    Logger.Verbose($"Successfully relayed message to server from {Device.ManufacturerID}");
                }
                catch (Exception ex)
                {
                    Logger.Report(ex);
                }

                return;
            }

            IMessage message;
            try
            {
                // A frame already parsed upstream is reused; otherwise it is parsed with the
                // session's app private key, the device's public key and the encryptor.
                message = args.Parsed ?? MessageFactory.Parse(args.Data, Session.AppPrivateKey, Device.DeviceInfo?.PublicKey, Encryptor);
            }
            catch (MissingKeysException ex)
            {
                Fail(ex);
                return;
            }
            catch (Exception ex)
            {
                Logger.Report(ex);
                Fail("Failed to read message from lock");
                return;
            }

            if (message == null)
            {
                // Only the first 10 bytes of the frame go into the report.
                Logger.Report($"Data was received but could not be parsed: {args.Data.SubArray(0, 10).Hex()}");
                Fail("Could not understand message from lock");
                return;
            }

            // The header protocol updates the shared session: V1 carries only a sequence, while V2
            // also carries a challenge, which is stored as a ulong.
            if (message.Header.Protocol is ProtocolV1 protocolV1)
            {
                Session.Sequence = protocolV1.Sequence;
            }
            else if (message.Header.Protocol is ProtocolV2 protocolV2)
            {
                Session.Challenge = protocolV2.ConvertUnoChallengeToUlong();
                Session.Sequence = protocolV2.Sequence;
            }

            if (message is CommandResponseMessage authenticatedMessage)
            {
                if (authenticatedMessage.Status == Messages.Enumerations.CommandResponseStatus.Ok)
                {
                    // An accepted response overrides the header sequence with the sequence and
                    // timestamp it answered.
                    Session.Sequence = authenticatedMessage.SequenceRespondedTo;
                    Session.Timestamp = authenticatedMessage.TimestampRespondedTo;
                }
                else
                {
                    // A rejected response detaches the handler and raises OnCommandError, but
                    // HandleMessage below still runs, so a subclass may raise OnFailure as well.
                    CleanUp();
                    OnCommandError?.Invoke(this, new BluetoothCommandResponseFailedEventArgs(authenticatedMessage));
                }
            }
            else if (message is NonAuthenticatedCommandResponseMessage nonAuthenticatedMessage)
            {
                // A non-authenticated response that is not Ok leaves the session unchanged.
                if (nonAuthenticatedMessage.Status == Messages.Enumerations.CommandResponseStatus.Ok)
                {
                    Session.Sequence = nonAuthenticatedMessage.SequenceNumber;
                    Session.Timestamp = nonAuthenticatedMessage.Timestamp;
                }
            }

            HandleMessage(message);
        }

        private void CleanUp()
        {
            // Device is null until the first Execute, so this guards Complete or Fail being called
            // before then.
            if (Device != null)
            {
                Device.OnDataReceived -= OnReceiveData;
            }
        }
    }

}
