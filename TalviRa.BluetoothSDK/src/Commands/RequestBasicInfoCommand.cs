/*
 * Asks the lock for its basic info over an unencrypted protocol-v1 envelope under the public key
 * ID, and records the answer. The response sets the executor session's timestamp and, for v1
 * headers, its sequence. It stores the lock info on the device for later commands that need the
 * lock's public key, and raises the basic-info event when the device is a BluetoothDevice.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Events;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.BluetoothSDK.Commands
{
    public class RequestBasicInfoCommand : BluetoothCommand
    {
        private readonly ICommandExecutor _commandExecutor;

        public RequestBasicInfoCommand(ICommandExecutor executor)
        {
            _commandExecutor = executor;
        }

        protected override async Task Run()
        {
            var basicInfoMessage = new BasicInfoRequestMessage(Session.ToProtocolV1());
            var envelope = new Envelope(KeyID.Public, basicInfoMessage);
            await Device.SendEnvelopeAsync(envelope);
        }

        protected override void HandleMessage(IMessage message)
        {
            if (message is BasicInfoResponseMessage infoMessage)
            {
                Logger.Info(infoMessage.ToString());
                // Session state is written through the executor, not through this command's
                // Session property.
                _commandExecutor.Session.Timestamp = infoMessage.LockInfo.Timestamp;
                Device.DeviceInfo = infoMessage.LockInfo;
                Logger.Debug($"Lock public key: {infoMessage.LockInfo.PublicKey.Hex()}");
                if (infoMessage.Header.Protocol is ProtocolV1 protocol)
                {
                    _commandExecutor.Session.Sequence = protocol.Sequence;
                }
                if (Device is BluetoothDevice bluetoothDevice)
                {
                    bluetoothDevice.InvokeBasicInfoReceived(new BasicInfoEventArgs(infoMessage.LockInfo));
                }
                Complete();
            }
            else if (message is NonAuthenticatedCommandResponseMessage nonAuthResponseMessage)
            {
                // A non-authenticated reply only resyncs the sequence number; the command does not
                // complete and keeps waiting for the info.
                _commandExecutor.Session.Sequence = nonAuthResponseMessage.SequenceNumber;
            }
        }
    }
}
