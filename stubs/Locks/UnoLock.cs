// Simulated lock (a stand-in for the Uno device, not rebuilt): the message service carrying the
// envelopes of TalviRa.Messages in 20-byte chunks, and the HomeKit service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using TalviRa.Messages;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Models;
using TalviRa.Messages.Protocols;

namespace TalviRa.Locks
{
    public class UnoLock : SimulatedLock
    {
        // The UUIDs of TalviRa.BluetoothSDK DeviceServiceExtensions/DeviceCharacteristicExtensions
        // (Send/Receive service and characteristics, SendHomeKit with HomeKitReceive/HomeKitSend).
        private static readonly Guid MessageService = Guid.Parse("0000fe3f-0000-1000-8000-00805f9b34fb");
        private static readonly Guid SendCharacteristic = Guid.Parse("00000002-0000-1000-8000-00805f9b34fb");
        private static readonly Guid ReceiveCharacteristic = Guid.Parse("00000003-0000-1000-8000-00805f9b34fb");
        private static readonly Guid HomeKitService = Guid.Parse("00000044-0000-1000-8000-0026BB765291");
        private static readonly Guid HomeKitReceive = Guid.Parse("22db1000-6ea8-4c3a-a391-01a976306528");
        private static readonly Guid HomeKitSend = Guid.Parse("22DB1100-6EA8-4C3A-A391-01A976306528");
        // Application 100 is at least 94, so the app sends lock and configuration steps with V2.
        private static readonly FirmwareVersionLockG2 Firmware = new FirmwareVersionLockG2(256, 100, 4, 3, 2);
        private const uint RequiresChallengeFrom = 94;
        private static readonly TimeSpan ClockTolerance = TimeSpan.FromSeconds(60);
        /// <summary>A server key (0-99): messages the lock addresses to it are relayed by the app.</summary>
        public const KeyID ServerKey = (KeyID)1;

        private readonly Encryptor _encryptor = new Encryptor();
        private readonly List<byte> _incoming = new List<byte>();
        private readonly Dictionary<ConfigurationParameter, byte[]> _configuration = new Dictionary<ConfigurationParameter, byte[]>();
        private ushort _lastSequence;
        private byte[] _challenge;
        private KeyID? _replyKey;

        public UnoLock(LockSettings settings) : base(settings, 16)
        {
        }

        public override string Name => "TalviRa Uno";

        public override IReadOnlyDictionary<Guid, Guid[]> Services { get; } = new Dictionary<Guid, Guid[]>
        {
            [MessageService] = new[] { SendCharacteristic, ReceiveCharacteristic },
            [HomeKitService] = new[] { HomeKitReceive, HomeKitSend },
        };

        public LockState State => IsLocked ? LockState.Locked : LockState.Unlocked;

        protected override ushort AdvertisedState => (ushort)State;

        /// <summary>
        /// A challenge holds for one connection; chunks of a message cut off by a disconnect are dropped.
        /// </summary>
        protected override void Connected() => Later(() =>
        {
            _challenge = null;
            _incoming.Clear();
        }, 0);

        protected override void Received(Guid service, Guid characteristic, byte[] value)
        {
            // The HomeKit write needs no answer.
            if (service != MessageService || characteristic != SendCharacteristic)
            {
                return;
            }

            // Chunks of at most 20 bytes; the envelope's first two bytes give the length after its 4-byte head.
            _incoming.AddRange(value);
            while (_incoming.Count >= 4 && _incoming.Count >= BitConverter.ToUInt16(_incoming.ToArray(), 0) + 4)
            {
                var length = BitConverter.ToUInt16(_incoming.ToArray(), 0) + 4;
                var envelope = _incoming.Take(length).ToArray();
                _incoming.RemoveRange(0, length);
                Handle(envelope);
            }
        }

        /// <summary>
        /// Replies go out in 20-byte notifications, as the app's ChunkCollector reads them.
        /// </summary>
        private void Send(byte[] envelope)
        {
            foreach (var chunk in envelope.ToChunks(20))
            {
                Notify(MessageService, ReceiveCharacteristic, chunk);
            }
        }

        /// <summary>
        /// Sealed for the app when the request was, else plain.
        /// </summary>
        private void Send(Message message) => Send(_replyKey is KeyID key
            ? Sealed(key, message)
            : new Envelope(KeyID.Public, message).ToBytes());

        private byte[] Sealed(KeyID key, Message message) =>
            new Envelope(key, message).ToEncryptedBytes(_encryptor, Keys.PrivateKey, AppPublicKey);

        private IProtocol Header(IProtocol request) => request is ProtocolV2
            ? new ProtocolV2(_lastSequence, _challenge ?? new byte[ProtocolV2.ChallengeLength])
            : new ProtocolV1(_lastSequence, DateTime.UtcNow);

        private void Respond(MessageType type, IProtocol request, CommandResponseStatus status) =>
            Send(new CommandResponseMessage(Header(request), type,
                (request as ProtocolV1)?.Timestamp ?? DateTime.UtcNow, request.Sequence, status));

        private void Handle(byte[] envelope)
        {
            var key = (KeyID)BitConverter.ToUInt16(envelope, 2);
            var payload = envelope.SubArray(4);
            _replyKey = null;
            if (key != KeyID.Public)
            {
                try
                {
                    payload = _encryptor.Decrypt(payload, Keys.PrivateKey, AppPublicKey ?? throw new CryptographicException());
                    _replyKey = (ushort)key >= 100 ? key : KeyID.AdminApp;
                }
                catch (Exception)
                {
                    // Sealed with a key the lock has not learnt: a server's key (1-99) gets its answer
                    // addressed back to it, anyone else an unencrypted refusal.
                    var refusal = new CommandResponseMessage(new ProtocolV1(_lastSequence, DateTime.UtcNow),
                        MessageType.RawMessage, DateTime.UtcNow, 0, CommandResponseStatus.UserNotAuthorized);
                    Send(new Envelope(key > 0 && (ushort)key < 100 ? key : KeyID.Public, refusal).ToBytes());
                    return;
                }
            }

            var (type, protocol, body) = MessageFactory.ParseHeaderAndProtocol(payload);
            if (_replyKey == null)
            {
                AnswerPlain(type, protocol, body);
            }
            else if (Check(type, protocol) is CommandResponseStatus refused)
            {
                Respond(type, protocol, refused);
            }
            else
            {
                _lastSequence = protocol.Sequence;
                Answer(type, protocol, body);
            }
        }

        private void AnswerPlain(MessageType type, IProtocol protocol, byte[] body)
        {
            switch (type)
            {
                case MessageType.BasicInfoRequest:
                    var uuid = Convert.FromHexString(ManufacturerId).Concat(new byte[10]).ToArray();
                    Send(new BasicInfoResponseMessage(Header(protocol),
                        new LockUnoInfo(Firmware, Keys.PublicKey, uuid, 87, DateTime.UtcNow, _lastSequence)));
                    break;
                case MessageType.SetupRequest when SetupMode:
                    AppPublicKey = SetupRequestMessage.Parse(protocol, body).AppPublicKey;
                    Send(new SetupResponseMessage(Header(protocol), Keys.PublicKey));
                    break;
                case MessageType.SetupRequest:
                    Send(new NonAuthenticatedCommandResponseMessage(Header(protocol), type, DateTime.UtcNow,
                        protocol.Sequence, CommandResponseStatus.AccessDenied));
                    break;
                default:
                    Respond(type, protocol, CommandResponseStatus.UserNotAuthorized);
                    break;
            }
        }

        /// <summary>
        /// The statuses the app recovers from: a challenge the request lacks, a clock far off, a
        /// sequence not above the last.
        /// </summary>
        private CommandResponseStatus? Check(MessageType type, IProtocol protocol)
        {
            if (protocol is ProtocolV1 v1)
            {
                if ((type == MessageType.LockUnlockCommand || type == MessageType.ConfigurationStep) && Firmware.Application >= RequiresChallengeFrom)
                {
                    return CommandResponseStatus.MissingChallenge;
                }

                // Enter setup is sent with the epoch as its time on purpose.
                if (type != MessageType.EnterSetup && (v1.Timestamp - DateTime.UtcNow).Duration() > ClockTolerance)
                {
                    return CommandResponseStatus.LocalTimeUnsynced;
                }
            }

            if (protocol.Sequence <= _lastSequence)
            {
                return CommandResponseStatus.SequenceTooLow;
            }

            if (protocol is ProtocolV2 v2 && type != MessageType.ChallengeRequest && (_challenge == null || !v2.Challenge.SequenceEqual(_challenge)))
            {
                return CommandResponseStatus.MissingChallenge;
            }

            return null;
        }

        private void Answer(MessageType type, IProtocol protocol, byte[] body)
        {
            switch (type)
            {
                case MessageType.ChallengeRequest:
                    _challenge = RandomNumberGenerator.GetBytes(ProtocolV2.ChallengeLength);
                    Respond(type, protocol, CommandResponseStatus.Ok);
                    break;
                case MessageType.SetupCode:
                    var right = SetupMode && SetupCodeMessage.Parse(protocol, body).SetupCode.SequenceEqual(CorrectSetupCode);
                    if (right)
                    {
                        SetupMode = false;
                        Send(new Envelope(ServerKey, new EventReportMessage(Header(protocol), EventStatus.SetupCompleted)).ToBytes());
                    }
                    Respond(type, protocol, right ? CommandResponseStatus.Ok : CommandResponseStatus.AccessDenied);
                    break;
                case MessageType.LockUnlockCommand:
                    IsLocked = LockUnlockStateMessage.Parse(protocol, body).Operation == LockOperation.Lock;
                    Respond(type, protocol, CommandResponseStatus.Ok);
                    break;
                case MessageType.LockStateRequest:
                    Send(new LockStateResponseMessage(Header(protocol), State));
                    break;
                case MessageType.ReadWriteConfiguration:
                    var request = ReadWriteConfigurationMessage.Parse(protocol, body);
                    if (request.Flag == ReadWriteConfiguration.Write)
                    {
                        _configuration[request.Parameter] = request.Value;
                    }
                    Send(new ReadWriteConfigurationResponseMessage(Header(protocol), CommandResponseStatus.Ok, request.Parameter,
                        _configuration.GetValueOrDefault(request.Parameter, Array.Empty<byte>())));
                    break;
                case MessageType.WiFiScan:
                    Send(new EventReportMessage(Header(protocol), EventStatus.Scanning));
                    foreach (var network in Networks)
                    {
                        Send(new WiFiScanResponseMessage(Header(protocol), network.Ssid, network.Rssi));
                    }
                    break;
                case MessageType.WiFiStatusRequest:
                    // The Uno is given no network to join, so its Wi-Fi is never connected (3).
                    Send(new WiFiStatusResponseMessage(Header(protocol), 3));
                    break;
                case MessageType.NewFirmwareResume:
                    var resume = NewFirmwareResumeMessage.Parse(protocol, body);
                    Respond(type, protocol, resume.ResumePosition <= resume.Size ? CommandResponseStatus.Ok : CommandResponseStatus.AccessDenied);
                    break;
                case MessageType.EnterSetup:
                    SetupMode = true;
                    Respond(type, protocol, CommandResponseStatus.Ok);
                    break;
                case MessageType.ConfigurationStep:
                case MessageType.NewFirmware:
                    Respond(type, protocol, CommandResponseStatus.Ok);
                    break;
                default:
                    Respond(type, protocol, CommandResponseStatus.AccessDenied);
                    break;
            }
        }
    }
}
