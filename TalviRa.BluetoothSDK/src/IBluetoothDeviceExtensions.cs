/*
 * Connects to and disconnects from a device as observables, and carries messages over the Nordic
 * UART link. SendDuoEncryptedAsync encrypts with the session's private key, key id and challenge
 * and the device's public key. ReceiveMessages decrypts each incoming packet, stores its challenge
 * in the session, emits the parsed message and then runs GeneralMessageHandler on it. The
 * challenge stored on receipt is what the next encrypted send uses.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Protocol;
using Google.Protobuf;
using Shiny.BluetoothLE;
using static TalviRa.BluetoothSDK.BluetoothUtils;

namespace TalviRa.BluetoothSDK
{
    public static class IBluetoothDeviceExtensions
    {
        private static ILogger Logger { get; } = BluetoothService.Resolve<ILogger>();

        public static IObservable<IBluetoothDevice> ConnectWait(this IBluetoothDevice device) =>
            Observable.Create<IBluetoothDevice>(obs =>
            {
                // Both subscriptions are made before Connect, so an event raised during that call
                // still reaches the observer; Take(1) emits the device only for the first
                // connection.
                var connectSub = device.OnConnected.Take(1).Subscribe(_ => obs.Respond(device), obs.OnError);

                // A connection failure errors the observable; there is no timeout here, so without
                // a success or failure it never emits.
                var failedSub = device.Peripheral
                    .WhenConnectionFailed()
                    .Subscribe(obs.OnError);

                device.Connect(true);

                return () =>
                {
                    connectSub.Dispose();
                    failedSub.Dispose();
                };
            });

        /// <summary>
        /// After cancelling, status changes are watched only once RECONNECT_TIMEOUT_SEC has passed:
        /// a device still alive then errors the stream, otherwise the device is emitted. A timer of
        /// the same length emits the device regardless.
        /// </summary>
        public static IObservable<IBluetoothDevice> DisconnectWait(this IBluetoothDevice device) =>
            Observable.Create<IBluetoothDevice>(obs =>
            {
                var isConnectedSub = device.Peripheral.WhenStatusChanged()
                    .DelaySubscription(TimeSpan.FromSeconds(RECONNECT_TIMEOUT_SEC))
                    .Select(_ => device.Alive())
                    .Subscribe(v =>
                        {
                            if (v)
                                obs.OnError(new ConnectionFailedException("Subscribing to state changed should dispose connection and trigger connecting"));
                            else
                                obs.HotOnceAndForget(device);
                        },
                        obs.OnError);

                // If no statechange happens, or take too long, we send anyways
                var startSub = Observable.Return(Unit.Default)
                    .Delay(TimeSpan.FromSeconds(RECONNECT_TIMEOUT_SEC))
                    .Subscribe(_ => obs.HotOnceAndForget(device), obs.OnError);

                // Cancellation comes after both subscriptions exist, so the resulting status
                // change is not missed.
                device.Peripheral.CancelConnection();

                return () =>
                {
                    isConnectedSub.Dispose();
                    startSub.Dispose();
                };
            });


        #region Nordic UART communications

        public static Task SendDuoAsync(this IBluetoothDevice device, byte[] data)
        {
            return device.Peripheral.SendNordicUartAsync(data);
        }

        /// <summary>
        /// The string is sent as its UTF-8 bytes.
        /// </summary>
        internal static Task SendDuoAsync(this IBluetoothDevice device, string message) =>
            device.SendDuoAsync(System.Text.Encoding.UTF8.GetBytes(message));

        /// <summary>
        /// A given publicKeyId overrides the session's KeyId for this one message.
        /// </summary>
        internal static Task SendDuoEncryptedAsync(this IBluetoothDevice device, IMessage message, uint? publicKeyId = null)
        {
            Logger?.Debug($"Sending {message.GetType().Name} {message}");
            return device.SendDuoAsync(message.WrapAndEncrypt(
                    device.Session.AppPrivateKey,
                    device.DeviceInfo.PublicKey,
                    publicKeyId ?? device.Session.KeyId,
                    device.Session.Challenge
            )
            );
        }

        /// <summary>
        /// For each message, observers see it via OnNext before GeneralMessageHandler runs, so the
        /// handler's error or restart follows the emission.
        /// </summary>
        internal static IObservable<IMessage> ReceiveMessages(this IBluetoothDevice device, IBluetoothCommand command)
        {
            return Observable.Create<IMessage>(obs =>
            {
                // Without a peripheral the stream errors at once and nothing is subscribed.
                if (device.Peripheral == null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return System.Reactive.Disposables.Disposable.Empty;
                }

                // Disposing the returned disposable ends the subscription to the peripheral's
                // incoming bytes.
                return System.Reactive.Disposables.Disposable.Create(device.Peripheral.ReceiveDuoBytes()
                    .Select((bytes) =>
                    {
                        // Bytes that are not valid protobuf are dropped silently; a decryption
                        // failure with exactly that message is only logged; any other exception is
                        // reported and errors the stream.
                        try
                        {
                            // Try to deserialize protobuf message - could be encrypted or unencrypted
                            var telegram = MessageSerializer.DecryptAndUnwrap(bytes, device.Session.AppPrivateKey, device.DeviceInfo?.PublicKey);

                            // Update device's challenge
                            device.Session.Challenge = telegram.Challenge;
                            // The challenge is stored before parsing, so it is kept even if
                            // ParseMessage then throws.
                            return MessageSerializer.ParseMessage(telegram);
                        }
                        catch (InvalidProtocolBufferException _) { }
                        catch (CryptographicException ex) when (ex.Message == "Error decrypting message.") { Logger?.Warn($"Failed to decrypt message from {device.ManufacturerID}. Bytes: {BitConverter.ToString(bytes)}"); }
                        catch (Exception ex) { Logger?.Report(ex); obs.OnError(ex); }
                        // Dropped or failed packets yield null, which the Where filter removes.
                        return null;
                    })
                    .Where(msg => msg != null)
                    .Do(msg => Logger?.Debug($"{device} with cmd {command.GetType().Name} - received: {msg.GetType().Name} {msg}"))
                    .Subscribe(
                        msg => {
                            // Pass on parsed messages
                            obs.OnNext(msg);
                            // Handle CommandResponse messages generally
                            command.GeneralMessageHandler(device, msg, obs);
                        },
                        obs.OnError).Dispose);
            });
        }
        #endregion
    }
}
