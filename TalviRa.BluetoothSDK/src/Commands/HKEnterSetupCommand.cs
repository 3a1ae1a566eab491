/*
 * Asks the lock to enter HomeKit setup with an encrypted V1 message; it completes on an Ok
 * response and fails on anything else.
 */
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;
using System;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK.Commands
{
    public class HKEnterSetupCommand : BluetoothCommand
    {
        protected override async Task Run()
        {
            Logger.Info("Send enter homekit setup");
            // Takes its timestamp from the fixed Timing.LockG2Epoch instead of the session clock,
            // together with the session's next sequence number.
            var enterSetupMessage = new EnterSetupMessage(new ProtocolV1(Session.NextSequenceNumber, Timing.LockG2Epoch));
            // The message is wrapped in an envelope under the Duo key ID.
            Envelope envelope = new Envelope(KeyID.Duo, enterSetupMessage);
            await Device.SendEncryptedEnvelopeAsync(envelope, Session);
        }

        protected override void HandleMessage(IMessage message)
        {
            if (message is CommandResponseMessage commandResponse && commandResponse.Status == CommandResponseStatus.Ok)
            {
                Complete();
            }
            else
            {
                // A rejected response arrives here after the base class has raised OnCommandError,
                // so OnFailure is raised as well.
                Fail($"Received wrong message {message}");
            }
        }
    }
}
