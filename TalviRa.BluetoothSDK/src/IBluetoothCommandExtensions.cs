/*
 * Turns device replies into observer signals and session updates for running commands.
 * GeneralMessageHandler reacts to protobuf CommandResponse statuses: Ok passes silently,
 * IncorrectChallenge restarts the command, and the other statuses error the observer.
 * CompleteOnSuccess completes the observer on an Ok response and forwards stream errors.
 * GeneralUnoHandler does the same work for the other message library: it first copies sequence and
 * challenge from the reply header into device.Session, then refines the session or reacts by
 * response type. The Challenge and TimeDrift it writes are read by IBluetoothSessionExtension when
 * the next header is built.
 */
using System;
using System.Collections.Generic;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Messages;
using TalviRa.Messages.Protocols;
using Google.Protobuf;
using static TalviRa.BluetoothSDK.BluetoothService;
using static TalviRa.BluetoothSDK.BluetoothUtils;
using CommandResponse = TalviRa.Protocol.CommandResponse;

namespace TalviRa.BluetoothSDK
{
    static class IBluetoothCommandExtensions
    {
        /// <summary>
        /// Every use goes through ?. so logging is skipped when resolution yields no logger.
        /// </summary>
        private static readonly ILogger _logger = Resolve<ILogger>();

        /// <summary>
        /// Messages other than CommandResponse are ignored, and Ok produces no signal, so
        /// completing the observer is left to the caller, for example CompleteOnSuccess.
        /// </summary>
        public static void GeneralMessageHandler<T>(this IBluetoothCommand command, IBluetoothDevice device, IMessage message, IObserver<T> observer)
        {
            if (message is CommandResponse response)
            {
                switch (response.Status)
                {
                    case CommandResponse.Types.Status.Ok:
                        break;
                    case CommandResponse.Types.Status.Unauthorized:
                        observer.OnError(new UnauthorizedAccessException());
                        break;
                    case CommandResponse.Types.Status.InvalidAppProtocolReceived:
                        observer.OnError(new InvalidMessageException("Device could not parse message"));
                        break;
                    case CommandResponse.Types.Status.IncorrectChallenge:
                        // When called from ReceiveMessages, the challenge carried by this reply is
                        // already stored in the session before Start is called.
                        _logger?.Verbose($"Incorrect challenge, retrying {command.GetType().Name}");
                        // Correct the device's data and try again
                        command.Start(device);
                        break;
                    case CommandResponse.Types.Status.NotImplemented:
                        observer.OnError(new NotImplementedException("Peripheral does not implement this command"));
                        break;
                    // Any status not listed, including values unknown to this code, becomes a
                    // plain Exception that names the status.
                    default:
                        observer.OnError(new Exception($"Received command status: {response.Status}"));
                        break;
                }
            }
        }

        /// <summary>
        /// Only an Ok CommandResponse completes the observer; other messages and statuses are
        /// ignored, so a failing status leaves completion to other handlers. The caller owns the
        /// returned subscription.
        /// </summary>
        public static IDisposable CompleteOnSuccess<T>(this IObservable<IMessage> observable, IObserver<T> observer) =>
            observable.Subscribe(
                msg =>
                {
                    if (msg is CommandResponse response && response.Status == CommandResponse.Types.Status.Ok)
                    {
                        observer.OnCompleted();
                    }
                },
                observer.OnError
            );

        /// <summary>
        /// The header is applied before the switch, so the status-specific branches below can
        /// overwrite the sequence and timestamp it set.
        /// </summary>
        public static void GeneralUnoHandler(this IBluetoothCommand command, Messages.Abstractions.IMessage message, IBluetoothDevice device, IObserver<Messages.Abstractions.IMessage> observer)
        {
            // A V1 header carries only a sequence; a V2 header also carries a six-byte challenge,
            // widened to a ulong by ConvertUnoChallengeToUlong.
            if (message.Header.Protocol is ProtocolV1 protocolV1)
            {
                device.Session.Sequence = protocolV1.Sequence;
            }
            else if (message.Header.Protocol is ProtocolV2 protocolV2)
            {
                device.Session.Challenge = protocolV2.ConvertUnoChallengeToUlong();
                device.Session.Sequence = protocolV2.Sequence;
            }

            switch (message)
            {
                // On Ok, the response body's sequence and timestamp replace the values taken from
                // the header.
                case NonAuthenticatedCommandResponseMessage response:
                    if (response.Status == Messages.Enumerations.CommandResponseStatus.Ok)
                    {
                        device.Session.Sequence = response.SequenceNumber;
                        device.Session.Timestamp = response.Timestamp;
                    }
                    break;
                case CommandResponseMessage response:
                    // Update sequence number to reflect response
                    if (response.Status == Messages.Enumerations.CommandResponseStatus.Ok)
                    {
                        // The sequence and timestamp the device confirmed become the session's
                        // baseline for the next request.
                        device.Session.Sequence = response.SequenceRespondedTo;
                        device.Session.Timestamp = response.TimestampRespondedTo;
                    }
                    else if (response.Status == Messages.Enumerations.CommandResponseStatus.IncorrectChallenge)
                    {
                        _logger?.Verbose("Incorrect challenge");
                        // Correct the device's data and try again
                        command.Start(device);
                    }
                    else if (response.Status == Messages.Enumerations.CommandResponseStatus.UserNotAuthorized)
                    {
                        observer.OnError(new UnauthorizedAccessException());
                    }
                    else if (response.Status == Messages.Enumerations.CommandResponseStatus.TimestampMismatch)
                    {
                        // Only a V1 header carries a timestamp, so for V2 the session's time and
                        // drift stay as they were.
                        var timestamp = (response.Header.Protocol as ProtocolV1)?.Timestamp;
                        if (timestamp != null)
                        {
                            device.Session.Timestamp = timestamp.Value;
                            // Drift is device time minus app time: a device at 12:00:05 against an
                            // app at 12:00:00 gives +5 s, which ToProtocolV1 adds to UtcNow for
                            // the next header.
                            device.Session.TimeDrift = timestamp.Value - DateTime.UtcNow;
                        }
                        // The mismatch is only recorded; no error reaches the observer for this
                        // status.
                        _logger?.TrackEvent(AnalyticsEvent.BleCommand_TimestampMismatch, new Dictionary<AnalyticsKey, object>
                        {
                            { AnalyticsKey.ManufactuerId, device.ManufacturerID },
                            { AnalyticsKey.MessageStatus, response.Status },
                            { AnalyticsKey.DeviceReportedTime, timestamp?.ToUniversalTime().ToString("o") },
                            { AnalyticsKey.AppCurrentTime, DateTime.UtcNow.ToString("o") },
                            { AnalyticsKey.TimeToDeviceResponse, response.TimestampRespondedTo.ToUniversalTime().ToString("o") },
                            { AnalyticsKey.TimeDrift, device.Session.TimeDrift },
                        });
                    }
                    else if (response.Status == Messages.Enumerations.CommandResponseStatus.SequenceMismatch)
                    {
                        // A sequence mismatch is only logged; the session keeps the sequence
                        // copied from the header above.
                        _logger?.TrackEvent(AnalyticsEvent.BleCommand_SequenceMismatch, new Dictionary<AnalyticsKey, object>
                        {
                            { AnalyticsKey.ManufactuerId, device.ManufacturerID },
                            { AnalyticsKey.MessageStatus, response.Status },
                            { AnalyticsKey.AppLastSequence, device.Session.Sequence },
                            { AnalyticsKey.DeviceLastSequence, response.SequenceRespondedTo },
                            { AnalyticsKey.MessageSequence, (response.Header.Protocol as ProtocolV1)?.Sequence },
                        });
                    }
                    // Statuses not handled above fall through with no signal to the observer.
                    break;
            }
        }
    }
}
