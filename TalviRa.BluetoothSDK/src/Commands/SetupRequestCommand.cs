/*
 * Starts lock setup by sending the app's public key in a plain protocol-v2 envelope under the
 * public key ID. A setup response completes the command only if the device already has lock info.
 * An access-denied non-authenticated response fails it as the lock not being in setup mode.
 */
using System.Threading;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;

namespace TalviRa.BluetoothSDK.Commands
{
    public class SetupRequestCommand : BluetoothCommand
    {
        private readonly byte[] _appPublicKey;

        public SetupRequestCommand(byte[] appPublicKey)
        {
            _appPublicKey = appPublicKey;
        }
        
        protected override async Task Run()
        {
            Logger.Info("Sending setup request. App public key: " + _appPublicKey.Hex());
            var message = new SetupRequestMessage(Session.ToProtocolV2(), _appPublicKey);
            var envelope = new Envelope(KeyID.Public, message);
            // A failed send is only logged, and the command is left waiting.
            if (!await Device.SendEnvelopeAsync(envelope))
            {
                Logger.Warn("Unable to send setup request message");
            }
        }

        protected override void HandleMessage(IMessage message)
        {
            if (message is SetupResponseMessage)
            {
                // Lock info must have arrived first, for instance from RequestBasicInfoCommand;
                // without it the exception is thrown before Complete.
                if (Device?.DeviceInfo == null)
                {
                    throw new MissingLockInfoException();
                }

                Complete();
                return;
            }

            // Other statuses are ignored, and the command keeps waiting.
            if (message is NonAuthenticatedCommandResponseMessage responseMessage &&
                responseMessage.Status == CommandResponseStatus.AccessDenied)
            {
                Fail("Lock is not in setup mode.");
            }
        }
    }
}
