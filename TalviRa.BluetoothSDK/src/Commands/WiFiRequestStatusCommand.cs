/*
 * Requests the lock's WiFi status with an encrypted v2 message and completes on the first
 * WiFiStatusResponseMessage, raising OnReceivedResponse with it before completing; other messages
 * are ignored.
 */
using System;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;

namespace TalviRa.BluetoothSDK.Commands
{
    public class WiFiRequestStatusCommand : BluetoothCommand
    {
        public event EventHandler<WiFiStatusResponseMessage> OnReceivedResponse;

        protected override async Task Run()
        {
            var message = new WiFiStatusRequestMessage(Session.ToProtocolV2());
            await Device.SendEncryptedMessageAsync(message, Session);
        }

        protected override void HandleMessage(IMessage message)
        {
            if (message is WiFiStatusResponseMessage responseMessage)
            {
                OnReceivedResponse?.Invoke(this, responseMessage);
                Logger.Debug($"WiFi status: {responseMessage.Status}");
                Complete();
            }
        }
    }
}
