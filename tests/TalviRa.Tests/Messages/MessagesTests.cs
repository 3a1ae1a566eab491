/*
 * Round-trips lock messages through MessageFactory: plain envelopes, envelopes sealed with a key
 * pair, every mapped message type from its own bytes, and headers it cannot map. Sealed tests
 * encrypt with the app's private key and the lock's public key, then parse with the mirror pair.
 * Plain bytes go through Parse with no keys. MappedMessages feeds the round-trip test with one
 * instance per type, mixing both protocol versions. The last test builds a WiFi envelope byte by
 * byte to check where each field is read from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sodium;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Exceptions;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Models;
using TalviRa.Messages.Protocols;
using Xunit;

namespace TalviRa.Tests.Messages
{
    public class MessagesTests
    {
        /// <summary>
        /// A fixed time from the lock's own time format, so messages carrying it compare equal
        /// after parsing.
        /// </summary>
        static readonly DateTime Time = Timing.FromLockG2Time(1_700_000_000);
        static readonly byte[] Challenge = { 1, 2, 3, 4, 5, 6 };

        // Encryptor with a fixed nonce (zero unless set): a random nonce can start like a plain header.
        internal class ZeroNonceEncryptor : IEncryptor
        {
            readonly Encryptor _inner = new Encryptor();
            public byte[] Nonce { get; init; } = new byte[24];
            public byte[] Encrypt(byte[] message, byte[] privateKey, byte[] publicKey) => _inner.Encrypt(message, privateKey, publicKey, Nonce);
            public byte[] Encrypt(byte[] message, byte[] privateKey, byte[] publicKey, byte[] nonce) => _inner.Encrypt(message, privateKey, publicKey, nonce);
            public byte[] Decrypt(byte[] cipherText, byte[] privateKey, byte[] publicKey) => _inner.Decrypt(cipherText, privateKey, publicKey);
        }

        [Fact]
        public void EnvelopesCarryMessagesPlainAndSealed()
        {
            var (app, lockKeys) = (PublicKeyBox.GenerateKeyPair(), PublicKeyBox.GenerateKeyPair());
            var sent = new LockUnlockStateMessage(new ProtocolV2(7, Challenge), LockOperation.Lock);
            var sealedBytes = new Envelope(KeyID.AdminApp, sent).ToEncryptedBytes(new ZeroNonceEncryptor(), app.PrivateKey, lockKeys.PublicKey);

            var opened = MessageFactory.Parse(sealedBytes, lockKeys.PrivateKey, app.PublicKey, new Encryptor());

            // The key id sits in clear after the first two bytes of the sealed envelope, so it is
            // readable without decrypting.
            Assert.Equal(KeyID.AdminApp, (KeyID)BitConverter.ToUInt16(sealedBytes, 2));
            Assert.Equal(LockOperation.Lock, Assert.IsType<LockUnlockStateMessage>(opened).Operation);
            // Comparing the protocol checks that the V2 header, challenge included, survived
            // sealing.
            Assert.Equal(sent.Header.Protocol, opened.Header.Protocol);
            // A nonce that starts like a CommandResponse of an unknown protocol (9) is still opened.
            var lookalike = new ZeroNonceEncryptor { Nonce = new byte[] { 1, 0, 9, 0 }.Concat(new byte[20]).ToArray() };
            var misleading = new Envelope(KeyID.AdminApp, sent).ToEncryptedBytes(lookalike, app.PrivateKey, lockKeys.PublicKey);
            Assert.IsType<LockUnlockStateMessage>(MessageFactory.Parse(misleading, lockKeys.PrivateKey, app.PublicKey, new Encryptor()));

            var plain = new Envelope(KeyID.Public, new BasicInfoRequestMessage(new ProtocolV1(3, Time))).ToBytes();
            // The plain envelope also starts with a two-byte field and the key id. The message
            // itself starts after these four bytes, which is where parsing begins.
            Assert.Equal(10, BitConverter.ToUInt16(plain, 0));
            var request = Assert.IsType<BasicInfoRequestMessage>(MessageFactory.Parse(plain.SubArray(4)));
            Assert.Equal(new ProtocolV1(3, Time), request.Header.Protocol);
        }

        [Fact]
        public void SealedEnvelopeFailsWithoutTheRightKey()
        {
            var (app, lockKeys, stranger) = (PublicKeyBox.GenerateKeyPair(), PublicKeyBox.GenerateKeyPair(), PublicKeyBox.GenerateKeyPair());
            var sealedBytes = new Envelope(KeyID.AdminApp, new LockStateRequestMessage(new ProtocolV2(1, Challenge)))
                .ToEncryptedBytes(new ZeroNonceEncryptor(), app.PrivateKey, lockKeys.PublicKey);

            // A wrong sender key makes Parse return null instead of throwing, while a missing key
            // throws.
            Assert.Null(MessageFactory.Parse(sealedBytes, lockKeys.PrivateKey, stranger.PublicKey, new Encryptor()));
            Assert.Throws<MissingPublicKeyException>(() => MessageFactory.Parse(sealedBytes, lockKeys.PrivateKey, null, new Encryptor()));
        }

        /// <summary>
        /// One message of each mapped type, using both header versions and non-empty bodies where
        /// the type has one, so any field lost in serialising shows up in the round trip.
        /// </summary>
        public static IEnumerable<Message> MappedMessages()
        {
            IProtocol v1 = new ProtocolV1(42, Time), v2 = new ProtocolV2(43, Challenge);
            // A 32-byte key holding 0 to 31, reused for the setup request, the setup response and
            // the Uno info.
            var key = Enumerable.Range(0, 32).Select(i => (byte)i).ToArray();
            var info = new LockUnoInfo(new FirmwareVersionLockG2(1, 95, 3, 5, 4), key, Enumerable.Repeat((byte)9, 16).ToArray(), 87, Time, 0);
            return new Message[]
            {
                new CommandResponseMessage(v1, MessageType.LockUnlockCommand, Time, 41, CommandResponseStatus.SequenceTooLow),
                new EventReportMessage(v2, EventStatus.Scanning),
                new StartSetupProcessMessage(v1, new byte[] { 1, 2 }),
                new ContinueSetupProcessMessage(v1),
                new ConfigurationStepMessage(v2, (ConfigurationStep)3),
                new UntrustKeyMessage(v1, (KeyID)120),
                new LockUnlockStateMessage(v1, LockOperation.Unlock),
                new CurrentTimeRequestMessage(v1),
                new CurrentTimeMessage(v1, Time),
                new FirmwareInfoRequestMessage(v2),
                new FirmwareInfoMessage(v2, new FirmwareVersionLockG2(1, 2, 3, 4, 5)),
                new LockStatusMessage(v1, new byte[] { 7 }),
                new DebugInfoResponseMessage(v1, new byte[] { 8, 9 }),
                new LockStateRequestMessage(v2),
                new LockStateResponseMessage(v2, LockState.Locked),
                new SetupCodeMessage(v1, new byte[] { 1, 2, 3, 4, 5, 6 }),
                new ReadWriteConfigurationMessage(v2, ReadWriteConfiguration.Write, (ConfigurationParameter)5, new byte[] { 1 }),
                new ReadWriteConfigurationResponseMessage(v2, CommandResponseStatus.Ok, (ConfigurationParameter)5, new byte[] { 1 }),
                new NonAuthenticatedCommandResponseMessage(v1, MessageType.SetupRequest, Time, 40, CommandResponseStatus.AccessDenied),
                new SetupRequestMessage(v2, key),
                new SetupResponseMessage(v2, key),
                new BasicInfoRequestMessage(v1),
                new BasicInfoResponseMessage(v1, info),
                new ChallengeRequestMessage(v2),
                new WiFiScanMessage(v2),
                new WiFiScanResponseMessage(v2, "Koti-Wlan", -67),
                new WiFiStatusRequestMessage(v2),
                new WiFiStatusResponseMessage(v2, 3),
                new UnoTelemetryDataMessage(v2, new byte[] { 1, 2, 3 }),
            };
        }

        [Fact]
        public void EveryMappedTypeComesBackFromItsOwnBytes()
        {
            foreach (var message in MappedMessages())
            {
                var bytes = message.ToBytes();
                var parsed = MessageFactory.Parse(bytes);

                Assert.IsType(message.GetType(), parsed);
                Assert.Equal(message.Header, parsed.Header);
                // Re-serialising the parsed message must reproduce the same bytes, not just an
                // equal object.
                Assert.Equal(bytes.Hex(), parsed.ToBytes().Hex());
                Assert.Equal(message, parsed);
            }
            // Same header, bodies of one length: two messages.
            Assert.NotEqual(new LockUnlockStateMessage(new ProtocolV1(42, Time), LockOperation.Unlock), new LockUnlockStateMessage(new ProtocolV1(42, Time), LockOperation.Lock));
        }

        [Fact]
        public void UnknownHeadersGiveNullOrThrow()
        {
            var body = new ChallengeRequestMessage(new ProtocolV2(1, Challenge)).ToBytes();

            // Two leading bytes that name no known message type give null.
            Assert.Null(MessageFactory.Parse(new byte[] { 0x34, 0x12 }.Concat(body.Skip(2)).ToArray()));
            Assert.Null(MessageFactory.Parse(new byte[] { 0x00, 0x01 }.Concat(body.Skip(2)).ToArray()));
            var unsupported = body.ToArray();
            // Byte 2 carries the protocol version. A value Parse does not support throws a plain
            // Exception instead of returning null.
            unsupported[2] = 3;
            Assert.Contains("Unsupported protocol", Assert.Throws<Exception>(() => MessageFactory.Parse(unsupported)).Message);
        }

        [Fact]
        public void OnlyKeysBelowHundredAreTheServers()
        {
            Assert.True(MessageFactory.IsForServer((KeyID)99));
            Assert.False(MessageFactory.IsForServer((KeyID)100));
        }

        [Fact]
        public void WiFiEnvelopeReadsItsFields()
        {
            // The inner envelope is plain here, since WiFiEnvelope only slices it out.
            var inner = new Envelope(KeyID.AdminApp, new LockStateRequestMessage(new ProtocolV2(1, Challenge))).ToBytes();
            var data = new List<byte>();
            // Fields in order are firmware version (4 bytes), serial (8), lock public key (32),
            // payload length and transmission number (2 each), then the inner envelope and two
            // trailing bytes.
            data.AddBytes(0x01020304u);
            data.AddRange(Enumerable.Repeat((byte)0xAB, 8));
            data.AddRange(Enumerable.Repeat((byte)0xCD, 32));
            // The payload length counts four bytes more than the inner envelope.
            data.AddBytes((ushort)(inner.Length + 4));
            data.AddBytes((ushort)9);
            data.AddRange(inner);
            // These trailing bytes must not end up in InnerEnvelope.
            data.AddRange(new byte[] { 0xEE, 0xEE });

            var envelope = WiFiEnvelope.Parse(data.ToArray());

            Assert.Equal(0x01020304u, envelope.FirmwareVersion);
            Assert.Equal(Enumerable.Repeat((byte)0xAB, 8), envelope.NordicSerial);
            Assert.Equal(Enumerable.Repeat((byte)0xCD, 32), envelope.LockPublicKey);
            Assert.Equal(inner.Length + 4, envelope.PayloadLength);
            Assert.Equal(9, envelope.TransmissionNumber);
            // MessageLength leaves out the inner envelope's four-byte prefix: for an inner
            // envelope of N bytes it is N − 4.
            Assert.Equal(inner.Length - 4, envelope.MessageLength);
            Assert.Equal(inner, envelope.InnerEnvelope);
        }
    }
}
