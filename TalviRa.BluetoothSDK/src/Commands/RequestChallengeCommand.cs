/*
 * Asks the lock for a challenge and stores it on the shared session. Run sends an encrypted
 * request with a protocol V2 header. HandleMessage then completes once an OK command response with
 * a V2 header delivers the challenge, fails on unexpected messages, and ignores command responses
 * to other message types.
 */
using System;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.BluetoothSDK.Commands
{
    public class RequestChallengeCommand : BluetoothCommand
    {
        protected override async Task Run()
        {
            var message = new ChallengeRequestMessage(Session.ToProtocolV2());
            Logger.Verbose($"Sending request for challenge for KeyID: {Session.KeyId}");
            // A failed send is only logged; the command neither fails nor completes here.
            if (!await Device.SendEncryptedMessageAsync(message, Session))
            {
                Logger.Warn("Failed to send challenge request");
            }
        }

        protected override void HandleMessage(IMessage message)
        {
            // Only an OK response with a protocol V2 header yields a challenge; an OK response
            // with another header neither completes nor fails.
            if (message is CommandResponseMessage responseMessage &&
                responseMessage.Status == CommandResponseStatus.OK)
            {
                if (responseMessage.Header.Protocol is ProtocolV2 protocol)
                {
                    // The challenge is written to the session before Complete, so it is set when
                    // the command finishes.
                    Session.Challenge = protocol.ConvertUnoChallengeToUlong();
                    Complete();
                }
            }
            else if (!(message is CommandResponseMessage errorMessage &&
                       errorMessage.ResponseToType != MessageType.CommandRespond))
            {
                // Reached for any non-command-response message, and for a non-OK response whose
                // ResponseToType is CommandRespond.
                Logger.Warn($"RequestChallenge received wrong data: {message}");
                Fail("Received wrong data");
            }
        }
    }
}
