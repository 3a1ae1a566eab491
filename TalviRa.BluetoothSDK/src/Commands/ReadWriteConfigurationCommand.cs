/*
 * Sends one encrypted configuration read or write for a single parameter and reports the lock's
 * reply. Run builds a protocol-v2 message from the flag, parameter and value and sends it
 * encrypted with the session. HandleMessage raises OnReceivedResponseMessage for every matching
 * response, then completes or fails on its Success flag.
 */
using System;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK.Commands
{
    public class ReadWriteConfigurationCommand : BluetoothCommand
    {
        private readonly ReadWriteConfiguration flag;
        private readonly ConfigurationParameter parameter;
        private readonly byte[] value;

        /// <summary>
        /// value may be omitted; Run then sends an empty array in its place, unless flag is zero.
        /// </summary>
        public ReadWriteConfigurationCommand(ReadWriteConfiguration flag, ConfigurationParameter parameter, byte[] value = null)
        {
            this.flag = flag;
            this.parameter = parameter;
            this.value = value;
        }

        public event EventHandler<ReadWriteConfigurationResponseMessage> OnReceivedResponseMessage;

        protected override async Task Run()
        {
            // A zero flag is the case the error text calls a write, so it needs bytes; any other
            // flag with a null value goes on with an empty payload.
            if (flag == 0 && value == null)
            {
                throw new ArgumentException($"A write lock setting operation must have a non-null 'value' argument.");
            }

            var message = new ReadWriteConfigurationMessage(Session.ToProtocolV2(), flag, parameter, value ?? Array.Empty<byte>());
            await Device.SendEncryptedMessageAsync(message, Session);
        }

        protected override void HandleMessage(IMessage message)
        {
            if (message is ReadWriteConfigurationResponseMessage messageResponse)
            {
                // Subscribers see the response even when it reports failure, since the event fires
                // before the Success check.
                OnReceivedResponseMessage?.Invoke(this, messageResponse);
                if (messageResponse.Success)
                {
                    Complete();
                }
                else
                {
                    Fail($"ReadWriteConfigurationResponseMessage failed. Message {message}");
                }
            }
        }
    }
}
