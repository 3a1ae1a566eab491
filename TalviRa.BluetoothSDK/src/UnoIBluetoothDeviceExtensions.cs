/*
 * Frames, encrypts and sends messages to a Uno device, and reassembles and parses its replies.
 * Outgoing envelopes, plain or encrypted with the session's private key and the device's public
 * key, go through SendUnoAsync, which first enables notifications on the receive characteristic
 * and then writes the bytes in chunks under a per-device semaphore. Incoming notifications are
 * rebuilt by a per-subscription ChunkCollector, filtered by the key ID in the header, parsed into
 * messages and passed both to subscribers and to the command's handler. The semaphores live in
 * static state shared by all devices and are keyed by manufacturer ID.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;

using TalviRa.BluetoothSDK.Exceptions;

using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Extensions;
using Shiny.BluetoothLE;

namespace TalviRa.BluetoothSDK
{
    internal static class UnoIBluetoothDeviceExtensions
    {
        /// <summary>
        /// All encrypted sends share this instance, while ReceiveUnoMessages resolves an encryptor
        /// from BluetoothService on each parse.
        /// </summary>
        private static readonly IEncryptor _encryptor = new Encryptor();

        /// <summary>
        /// Resolved once when the type initializes; every use is null-conditional, so a null logger
        /// only silences reporting.
        /// </summary>
        private static readonly ILogger _logger =
            BluetoothService.Resolve<ILogger>();
        /// <summary>
        /// Guards only the check-and-insert in GetSendSemaphore, so two callers can't create
        /// different semaphores for the same device.
        /// </summary>
        private static readonly object _semaphoreLock = new object();
        /// <summary>
        /// One semaphore per ManufacturerID; the shown code never removes entries, so a device
        /// keeps the same instance for the process lifetime.
        /// </summary>
        private static readonly IDictionary<string, SemaphoreSlim> _sendSemaphores = new ConcurrentDictionary<string, SemaphoreSlim>();

        /// <summary>
        /// Takes a stream of data chunks from a device and reconstructs the data to emit
        /// the complete original data payload. This is not intended for accumulating data
        /// from multiple devices, manufacturers, or device types - just simple reassembly of
        /// the data payload from a single device.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns>An observable that emits the complete data payload after each new chunk is received.</returns>
        public static IObservable<byte[]> AggregateUnoBytes(this IObservable<byte[]> bytes)
        {
            return Observable.Create<byte[]>(obs =>
            {
                // Created per subscription, so each subscriber reassembles its own copy of the
                // stream instead of sharing partial chunks.
                var chunkCollector = new ChunkCollector();
                return bytes.Subscribe(data =>
                {
                    var payload = chunkCollector.Receive(data);
                    // Receive yields null until a payload is complete, so only whole payloads are
                    // forwarded.
                    if (payload != null)
                    {
                        obs.OnNext(payload);
                    }
                }, obs.OnError, obs.OnCompleted).Dispose;
            });
        }

        public static IObservable<IMessage> ReceiveUnoMessages(this IBluetoothDevice device, IBluetoothCommand command)
        {
            return Observable.Create<IMessage>(obs =>
            {
                // Without a peripheral the sequence fails at subscription rather than throwing at
                // the caller.
                if (device.Peripheral is null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return System.Reactive.Disposables.Disposable.Empty;
                }

                return device.Peripheral.ReceiveUnoBytes()
                    .AggregateUnoBytes().Subscribe(bytes =>
                    {
                        try
                        {
                            // Bytes 2 and 3 of the header hold the key ID, and messages meant for
                            // the server are dropped silently. A payload shorter than 4 bytes
                            // makes BitConverter throw, which reaches the general catch and ends
                            // the stream.
                            if (MessageFactory.IsForServer((Messages.Enumerations.KeyID)BitConverter.ToUInt16(bytes, 2))) { return; }
                            // Skipping the 4-byte header yields the plain message body. With the
                            // lock's info the envelope parse reads that as plain first and else
                            // decrypts the whole payload including the header.
                            var message = device.DeviceInfo == null
                                ? MessageFactory.Parse(bytes.Skip(4).ToArray())
                                : MessageFactory.Parse(bytes,
                                    device.Session.AppPrivateKey, device.DeviceInfo.PublicKey,
                                    BluetoothService.Resolve<IEncryptor>());

                            // A payload that parses to null ends the stream with
                            // InvalidMessageException, unlike unsupported-protocol failures.
                            if (message is null)
                            {
                                obs.OnError(new InvalidMessageException());
                            }
                            else
                            {
                                obs.OnNext(message);
                                // The handler runs after subscribers have seen the message and
                                // receives this same observer.
                                command.GeneralUnoHandler(message, device, obs);
                            }
                        }
                        catch (Exception ex) when (ex.Message.Contains("Unsupported protocol"))
                        {
                            // Unsupported-protocol failures are only logged, so the stream stays
                            // alive for later messages.
                            _logger?.Report(ex);
                        }
                        catch (Exception ex)
                        {
                            _logger?.Report(ex);
                            obs.OnError(ex);
                        }
                    }, obs.OnError, obs.OnCompleted);
            });
        }
        public static async Task<bool> SendUnoAsync(this IBluetoothDevice device, byte[] bytes, DeviceService service = DeviceService.UnoMessageService, DeviceCharacteristic characteristic = DeviceCharacteristic.Send)
        {
            // Notifications are enabled before writing so that a reply to this send is not missed.
            await device.EnsureSubscribedForUnoMessages();
            // Holding the device's semaphore for the whole loop keeps the chunks of concurrent
            // sends from interleaving on the characteristic.
            await device.GetSendSemaphore().WaitAsync();

            try
            {
                var success = true;
                // 20 is passed to ToChunks as the chunk size.
                foreach (var chunk in bytes.ToChunks(20))
                {
                    // A write that completes without emitting makes FirstOrDefaultAsync return
                    // false, which stops the loop and returns false; a write error throws out of
                    // the await instead, and finally still releases the semaphore.
                    success &= await device.Peripheral.WriteCharacteristic(service.ToGuid(), characteristic.ToGuid(), chunk, false).Select(_ => true).Take(1).FirstOrDefaultAsync();
                    if (!success)
                    {
                        _logger?.Warn("Failed to send data");
                        break;
                    }
                }

                return success;
            }
            finally
            {
                // Returns the same instance acquired above, since the dictionary entry never
                // changes.
                device.GetSendSemaphore().Release();
            }
        }

        public static Task<bool> SendMessageAsync(this IBluetoothDevice device, IMessage message)
            => device.SendEnvelopeAsync(new Envelope((Messages.Enumerations.KeyID)device.Session.KeyId, message));
        
        public static Task<bool> SendEnvelopeAsync(this IBluetoothDevice device, IEnvelope envelope)
            => device.SendUnoAsync(envelope.ToBytes(), DeviceService.UnoMessageService, DeviceCharacteristic.Send);

        public static Task<bool> SendEncryptedMessageAsync(this IBluetoothDevice device, IMessage message)
        {
            // The method isn't async, so this check throws straight to the caller rather than
            // returning a faulted task.
            if (device.DeviceInfo is null)
            {
                throw new MissingLockInfoException();
            }

            // A zero key ID is only reported to analytics; the message is still encrypted and
            // sent.
            if ((ushort)device.Session.KeyId == 0)
            {
                _logger?.TrackEvent(AnalyticsEvent.DeviceNoKeyId, new Dictionary<AnalyticsKey, object>
                {
                    [AnalyticsKey.Manufacturer] = device.ManufacturerID,
                });
            }
            
            var envelope = new Envelope((Messages.Enumerations.KeyID)device.Session.KeyId, message);

            var bytes = envelope.ToEncryptedBytes(_encryptor,
                device.Session.AppPrivateKey,
                device.DeviceInfo.PublicKey);

            return device.SendUnoAsync(bytes, DeviceService.UnoMessageService, DeviceCharacteristic.Send);
        }
        public static Task<bool> SendEncryptedEnvelopeAsync(this IBluetoothDevice device, IEnvelope envelope)
        {
            if (device.DeviceInfo is null)
            {
                throw new MissingLockInfoException();
            }
            
            // Same check as above, but on the envelope's own key ID instead of the session's.
            if (envelope.KeyID == Messages.Enumerations.KeyID.KEY_ID_NONE)
            {
                _logger?.TrackEvent(AnalyticsEvent.DeviceNoKeyId, new Dictionary<AnalyticsKey, object>
                {
                    [AnalyticsKey.Manufacturer] = device.ManufacturerID,
                });
            }

            return device.SendUnoAsync(envelope.ToEncryptedBytes(_encryptor,
                device.Session.AppPrivateKey,
                device.DeviceInfo.PublicKey), DeviceService.UnoMessageService, DeviceCharacteristic.Send);
        }

        private static SemaphoreSlim GetSendSemaphore(this IBluetoothDevice device)
        {
            lock (_semaphoreLock)
            {
                // Checking and inserting under one lock makes the per-device semaphore unique, and
                // an initial count of 1 lets one send run at a time.
                if (!_sendSemaphores.ContainsKey(device.ManufacturerID))
                {
                    _sendSemaphores[device.ManufacturerID] = new SemaphoreSlim(1);
                }
            }

            // The entry exists by this point, and the shown code never replaces or removes it.
            return _sendSemaphores[device.ManufacturerID];
        }

        /// <summary>
        /// Take(1) completes the sequence after the first acknowledgement, so the Task resolves and
        /// SendUnoAsync can continue.
        /// </summary>
        private static Task EnsureSubscribedForUnoMessages(this IBluetoothDevice device)
        {
            // A characteristic that is not an IBleCharacteristic needs no subscribing.
            return device.Peripheral.KnownCharacteristic(DeviceService.UnoMessageService, DeviceCharacteristic.Receive)
                .Select(c => (c as IBleCharacteristic)?.SubscribeForNotifications() ?? Observable.Return(System.Reactive.Unit.Default))
                .Switch().Take(1).ToTask();
        }
    }

}
