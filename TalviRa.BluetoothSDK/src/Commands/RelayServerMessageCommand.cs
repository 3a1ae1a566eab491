/*
 * Carries bytes between a server and the lock: Run sends one payload, given up front or fetched
 * lazily, and OnReceiveData routes each reply. Replies whose key ID marks them for the server are
 * relayed through IMessageRelay on a background task, which completes the command when the relay
 * reports success. Other replies are parsed locally, and only a SetupCompleted event report
 * completes the command. Parsing needs Device.DeviceInfo, which RequestBasicInfoCommand fills in,
 * so data arriving before that is dropped with a warning.
 */
using System;
using System.Threading.Tasks;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;

namespace TalviRa.BluetoothSDK.Commands
{
    public class RelayServerMessageCommand : BluetoothCommand
    {
        private readonly IMessageRelay _messageRelay;
        private readonly Func<Task<byte[]>> _retrieveData;
        private readonly byte[] _data;
        /// <summary>
        /// True only after SendAsync reports success; a failed send leaves it false, so a later Run
        /// tries again.
        /// </summary>
        private bool _didSend;

        public RelayServerMessageCommand(IMessageRelay messageRelay, byte[] data)
        {
            _messageRelay = messageRelay;
            _data = data;
        }

        public RelayServerMessageCommand(IMessageRelay messageRelay, Func<Task<byte[]>> retrieveData)
        {
            _messageRelay = messageRelay;
            _retrieveData = retrieveData;
        }

        public event EventHandler<EnvelopeReceivedEventArgs> DataReceived;

        protected override async Task Run()
        {
            if (_didSend)
            {
                Fail("Already sent the data");
                return;
            }

            // The fixed array wins; the callback is only awaited when no array was given.
            var data = _data ?? (_retrieveData != null ? await _retrieveData.Invoke() : null);
            if (data != null)
            {
                _didSend = await Device.SendAsync(data);
            }
            else
            {
                Fail("No data to relay command");
            }
        }

        protected override void OnReceiveData(object sender, EnvelopeReceivedEventArgs args)
        {
            // Without the lock's public key nothing local could be parsed, so the envelope is
            // dropped.
            if (Device.DeviceInfo == null)
            {
                Logger.Warn("Relay command recevied data, but did not have the public key of the lock");
                return;
            }

            // Bytes 2 and 3 of the envelope hold the key ID, read in machine byte order.
            var keyID = (KeyID) BitConverter.ToUInt16(args.Data, 2);
            if (MessageFactory.IsForServer(keyID))
            {
                // Not awaited: OnReceiveData returns at once, and Complete or Fail happen later
                // from the task.
                Task.Run(async () =>
                {
                    try
                    {
                        Logger.Verbose("Relaying data... " + args.Data.Hex().Substring(0, 17));
                        if (await _messageRelay.RelayMessageFromLock(Device.ManufacturerID, args.Data))
                        {
                            Complete();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Report(ex);
                        Fail("Relaying message failed");
                    }
                });
            }
            else
            {
                try
                {
                    var message = MessageFactory.Parse(args.Data, Session.AppPrivateKey, Device.DeviceInfo.PublicKey, Encryptor);
                    Logger.Debug(args.Data.Hex());
                    Logger.Info($"Received message not for server: {message?.ToString() ?? "null"}");

                    // Any other locally parsed message is only logged, and the command keeps
                    // waiting.
                    if (message is EventReportMessage report && report.Status == EventStatus.SetupCompleted)
                    {
                        Logger.Info("Setup has been completed");
                        Complete();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Report(ex);
                }
            }
        }

        /// <summary>
        /// Left empty because replies are handled as raw envelopes in OnReceiveData.
        /// </summary>
        protected override void HandleMessage(IMessage message)
        {
        }
    }
}
