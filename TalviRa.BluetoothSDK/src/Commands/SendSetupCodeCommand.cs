/*
 * Sends the setup code to the lock in an envelope encrypted with the session under the admin-app
 * key ID, and waits for the verdict. An OK command response completes the command. Any other
 * status, a non-authenticated response, or a message that could not be decrypted fails it, and
 * other messages are ignored.
 */
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK.Commands
{
    public class SendSetupCodeCommand : BluetoothCommand
    {
        private readonly byte[] _setupCode;

        public SendSetupCodeCommand(byte[] setupCode)
        {
            _setupCode = setupCode;
        }

        protected override async Task Run()
        {
            var message = new SetupCodeMessage(Session.ToProtocolV1(), _setupCode);
            var envelope = new Envelope(KeyID.AdminApp, message);
            Logger.Info("Sending setup code");
            // A failed send is only logged; the command stays pending rather than failing here.
            if (!await Device.SendEncryptedEnvelopeAsync(envelope, Session))
            {
                Logger.Warn("Unable to send setup code");
            }
        }

        protected override void HandleMessage(IMessage message)
        {
            Logger.Verbose($"{message}");
            // Each branch returns, so one message yields at most one outcome.
            if (message is CommandResponseMessage responseMessage)
            {
                if (responseMessage.Status == CommandResponseStatus.OK)
                {
                    Logger.Info("Setup code was correct");
                    Complete();
                }
                else
                {
                    Logger.Warn($"Status: {responseMessage.Status}");
                    Fail("Unable to send setup code");
                }

                return;
            }

            if (message is NonAuthenticatedCommandResponseMessage nonAuthMessage)
            {
                Logger.Warn($"Send setup code status: {nonAuthMessage.Status}");
                Fail("Unable to send setup code");
                return;
            }

            // A null message here is read as a decryption failure.
            if (message == null)
            {
                Fail("Unable to decrypt message from lock");
            }
        }
    }
}
