/*
 * Turns raw message bytes into typed Message objects. Parse reads a header (a message type, then a
 * 16-bit protocol version at offset 2) and hands the rest to the V1 or V2 protocol parser. It then
 * dispatches on the message type to each message class's own Parse or constructor. The envelope
 * overload first reads the bytes after the 4-byte envelope header as plain. If that fails, it
 * decrypts them through the given IEncryptor and parses the result. Unknown or unhandled message
 * types give null rather than an exception, while an unknown protocol version throws.
 */
using System;
using TalviRa.Messages.Exceptions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;
using Microsoft.Extensions.Logging;
using TalviRa.Messages.Abstractions;
using System.Security.Cryptography;

namespace TalviRa.Messages
{
    public static class MessageFactory
    {
        /// <summary>
        /// Shared by all callers and may stay null; every use goes through ?., so with no logger
        /// set, warnings and decryption errors are dropped.
        /// </summary>
        public static ILogger Logger { get; set; }

        /// <summary>
        /// Returns null without logging when the type code is not a defined MessageType; defined
        /// types that the switch maps to default return null after a warning.
        /// </summary>
        public static Message Parse(byte[] data)
        {
            var (messageType, protocolVersion, protocolAndBody) = ParseHeader(data);

            if (!Enum.IsDefined(typeof(MessageType), messageType))
                return null;

            // Reached only for defined types, so an undefined type never gets to the version check
            // and never throws for an unsupported protocol.
            var (protocol, body) = ParseProtocol(protocolVersion, protocolAndBody);

            // Types with no parser here map to default. Body-less requests are built straight from
            // the protocol, and their body is never read.
            Message message = messageType switch
            {
                // 0x0001
                MessageType.CommandResponse => CommandResponseMessage.Parse(protocol, body),
                // 0x0002
                MessageType.EventReport => EventReportMessage.Parse(protocol, body),
                // 0x0010
                MessageType.StartSetupProcess => StartSetupProcessMessage.Parse(protocol, body),
                // 0x0011
                MessageType.ContinueSetupProcess => new ContinueSetupProcessMessage(protocol),
                // 0x0012
                MessageType.ConfigurationStep => ConfigurationStepMessage.Parse(protocol, body),
                // 0x0100
                MessageType.TrustNewKey => default,
                // 0x0104
                MessageType.UntrustKey => UntrustKeyMessage.Parse(protocol, body),
                // 0x0108
                MessageType.LockUnlockChallenge => default,
                // 0x0109
                MessageType.LockUnlockCommand => LockUnlockStateMessage.Parse(protocol, body),
                // 0x0110
                MessageType.CurrentTimeRequest => new CurrentTimeRequestMessage(protocol),
                // 0x0111
                MessageType.CurrentTime => CurrentTimeMessage.Parse(protocol, body),
                MessageType.NewFirmware => default,
                // 0x0201 
                MessageType.NewFirmwareResume => default,
                // 0x0202
                MessageType.NewFirmwareData => default,
                // 0x0203
                MessageType.NewFirmwareUpdate => default,
                // 0x0210
                MessageType.FirmwareInfoRequest => new FirmwareInfoRequestMessage(protocol),
                // 0x0211
                MessageType.FirmwareInfo => FirmwareInfoMessage.Parse(protocol, body),
                // 0x0300
                MessageType.LogInfoRequest => default,
                // 0x0301
                MessageType.LogInfo => default,
                // 0x0302
                MessageType.LogRequest => default,
                // 0x0303
                MessageType.LogEntry => default,
                MessageType.LogDelete => default,
                // 0x0308
                MessageType.ServerStatus => default,
                // 0x0309
                MessageType.ServerNeed => default,
                // 0x0400
                MessageType.LockSettings => default,
                // 0x0402
                MessageType.LockStatus => LockStatusMessage.Parse(protocol, body),
                // 0x0500
                MessageType.DebugInfoRequest => default,
                // 0x0501
                MessageType.DebugInfoResponse => DebugInfoResponseMessage.Parse(protocol, body),
                // 0x0502
                MessageType.LockStateRequest => new LockStateRequestMessage(protocol),
                // 0x0503
                MessageType.LockStateResponse => LockStateResponseMessage.Parse(protocol, body),
                // 0x0504
                MessageType.SetupCode => SetupCodeMessage.Parse(protocol, body),
                // 0x0505
                MessageType.EnterSetup => default,
                // 0x0506
                MessageType.TrustNewRecurringKey => default,
                MessageType.TrustNewTimeRestrictedKey => default,
                // 0x0600
                MessageType.ScanIdentifier => default,
                // 0x0602
                MessageType.ReadWriteConfiguration => ReadWriteConfigurationMessage.Parse(protocol, body),
                // 0x0603
                MessageType.ReadWriteConfigurationResponse => ReadWriteConfigurationResponseMessage.Parse(protocol, body),
                // 0x0604
                MessageType.NonAuthenticatedCommandResponse => NonAuthenticatedCommandResponseMessage.Parse(protocol, body),
                // 0x0605
                MessageType.SetupRequest => SetupRequestMessage.Parse(protocol, body),
                // 0x0606
                MessageType.SetupResponse => SetupResponseMessage.Parse(protocol, body),
                // 0x0083
                MessageType.BasicInfoRequest => new BasicInfoRequestMessage(protocol),
                // 0x0084
                MessageType.BasicInfoResponse => BasicInfoResponseMessage.Parse(protocol, body),
                // 0x0801
                MessageType.NewFirmwareDataUnauthenticated => default,
                // 0x0802
                MessageType.NewWiFiFirmware => default,
                // 0x0803
                MessageType.NewWiFiFirmwareSegment => default,
                // 0x0804
                MessageType.NewWiFiFirmwareData => default,
                // 0x0805
                MessageType.NewWiFiFirmwareSegmentBless => default,
                // 0x0806
                MessageType.NewWiFiFirmwareBless => default,
                // 0x0807
                MessageType.NewWiFiFirmwareUpdate => default,
                // 0x0901
                MessageType.WiFiFirmwareRangedCRCRequest => default,
                // 0x0902
                MessageType.WiFiFirmwareRangedCRCResponse => default,
                // 0x0903
                MessageType.WiFiFirmwareInfoRequest => default,
                // 0x0904
                MessageType.WiFiFirmwareInfoResponse => default,
                MessageType.ChallengeRequest => ChallengeRequestMessage.Parse(protocol),
                // 0xA002
                MessageType.HomekitSetupRequest => default,
                // 0xB001
                MessageType.WiFiScan => new WiFiScanMessage(protocol),
                // 0xB002
                MessageType.WiFiScanResponse => WiFiScanResponseMessage.Parse(protocol, body),
                // 0xB003
                MessageType.WiFiStatusRequest => new WiFiStatusRequestMessage(protocol),
                // 0xB004
                MessageType.WiFiStatusResponse => WiFiStatusResponseMessage.Parse(protocol, body),
                // 0xB100
                MessageType.UnoTelemetryData => UnoTelemetryDataMessage.Parse(protocol, body),
                MessageType.RawMessage => default,
                // 0xF001
                MessageType.RelayResponse => default,
                _ => default
            };

            // A null here means the type is defined but not handled; callers still get null, and
            // the warning makes such traffic visible in logs.
            if (message == null)
            {
                Logger?.LogWarning($"Received message {(Enum.IsDefined(typeof(MessageType), messageType) ? messageType.ToString() : messageType.Hex())} which I do not know how to parse");
            }
            
            return message;
        }

        /// <summary>
        /// First tries to read the envelope as plain text; only when that gives null or an unknown
        /// protocol does it try decryption.
        /// </summary>
        public static Message Parse(byte[] envelope, byte[] privateKey, byte[] publicKey, IEncryptor encryptor)
        {
            // Skips the 4 leading bytes that Envelope writes (16-bit length, then 16-bit KeyID),
            // leaving either the plain message or the nonce-prefixed ciphertext.
            var publicMessage = envelope.SubArray(4);

            try
            {
                // A null from the plain parse falls through to decryption, e.g. ciphertext whose
                // first bytes form no defined type. Exceptions other than an unsupported protocol
                // reach the caller.
                if (Parse(publicMessage) is Message message)
                    return message;
            }
            // Sealed bytes whose first two name a message type read as an unknown protocol; they
            // are opened below.
            catch (Exception exception) when (exception.Message.StartsWith("Unsupported protocol")) { }

            // KeyID is for server, but no body => Not ours
            if (publicKey == null)
                throw new MissingPublicKeyException();

            try
            {
                // The opened bytes go through the plain Parse again, so they must start with their
                // own type and protocol header.
                return Parse(encryptor.Decrypt(publicMessage, privateKey, publicKey));
            }
            catch(CryptographicException exception) {
                // A CryptographicException while opening is logged together with the whole
                // envelope in hex, and the method then returns null.
                Logger?.LogError(exception, $"Unable to decrypt message: {envelope.Hex()}");
            }
             
            return null;
        }
        
        /// <summary>
        /// Splits data into the type code, the 16-bit protocol version read at offset 2, and
        /// everything from offset 4 on, which still holds the protocol header and body. Data
        /// shorter than 4 bytes makes BitConverter throw.
        /// </summary>
        public static (MessageType, ushort, byte[]) ParseHeader(byte[] data)
        {
            return (data.ParseBluetoothMessageType(), BitConverter.ToUInt16(data, 2), data.SubArray(4));
        }
        
        /// <summary>
        /// Unlike Parse, skips the MessageType check and dispatch, so an undefined type is returned
        /// as is; an unknown version still throws.
        /// </summary>
        public static (MessageType messageType, IProtocol protocol, byte[] body) ParseHeaderAndProtocol(byte[] data)
        {
            var (messageType, protocolVersion, protocolAndBody) = ParseHeader(data);
            var (protocol, body) = ParseProtocol(protocolVersion, protocolAndBody);

            return (messageType, protocol, body);
        }

        /// <summary>
        /// Key IDs 0 through 99 count as server keys: KeyID 99 gives true, 100 gives false.
        /// </summary>
        public static bool IsForServer(KeyID keyID)
        {
            return (ushort) keyID <= 99;
        }

        /// <summary>
        /// The thrown text starts with "Unsupported protocol". The envelope overload of Parse
        /// matches that prefix to decide whether to try decryption, so rewording it changes that
        /// behaviour.
        /// </summary>
        private static (IProtocol, byte[]) ParseProtocol(ushort protocolVersion, byte[] protocolAndBodyData)
        {
            switch ((ProtocolVersion)protocolVersion)
            {
                case ProtocolVersion.V1:
                    return ProtocolV1.Parse(protocolAndBodyData);
                case ProtocolVersion.V2:
                    return ProtocolV2.Parse(protocolAndBodyData);
                default:
                    throw new Exception($"Unsupported protocol {protocolVersion}");
            }
        }
    }
}
