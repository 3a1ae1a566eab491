/*
 * Passes an envelope already encrypted elsewhere, given as bytes or Base64, straight to the lock
 * and hands back the first reply as raw bytes.
 */
using System;
using System.Threading.Tasks;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;

namespace TalviRa.BluetoothSDK.Commands
{
    public class ServerEncryptedEnvelopeCommand : BluetoothCommand
    {
        private readonly byte[] _encryptedEnvelope;

        public ServerEncryptedEnvelopeCommand(byte[] encryptedEnvelope)
        {
            _encryptedEnvelope = encryptedEnvelope;
        }

        public ServerEncryptedEnvelopeCommand(string encryptedEnvelopeBase64)
        {
            // Invalid Base64 throws FormatException from the constructor.
            _encryptedEnvelope = Convert.FromBase64String(encryptedEnvelopeBase64);
        }

        /// <summary>
        /// This override sets a retry count of one for this command.
        /// </summary>
        protected override uint RetryCount => 1;

        public event EventHandler<byte[]> OnReceivedResponse;

        protected override async Task Run()
        {
            await Device.SendAsync(_encryptedEnvelope);
        }

        /// <summary>
        /// Every envelope reaching this override, of any kind, is raised unparsed and completes the
        /// command, which leaves HandleMessage nothing to do.
        /// </summary>
        protected override void OnReceiveData(object sender, EnvelopeReceivedEventArgs args)
        {
            OnReceivedResponse?.Invoke(this, args.Data);
            Complete();
        }

        protected override void HandleMessage(IMessage message)
        {
        }
    }
}
