/*
 * Round-trips protobuf device messages in two ways. Sealed messages made with WrapAndEncrypt are
 * opened either into a Telegram that keeps type, challenge and message id, or straight into the
 * message. Plain messages go through WrapAndSerialize. A telegram whose type has no message class
 * throws on parsing.
 */
using Google.Protobuf;
using Sodium;
using TalviRa.Protocol;
using Xunit;

namespace TalviRa.Tests.Protocol
{
    public class ProtocolTests
    {
        [Fact]
        public void SealedAndPlainMessagesComeBackEqual()
        {
            var (app, device) = (PublicKeyBox.GenerateKeyPair(), PublicKeyBox.GenerateKeyPair());
            var info = new DeviceInfo { Major = 3, Minor = 9, Build = 3864, Bootloader = 4, Softdevice = 0x100,
                PublicKey = ByteString.CopyFrom(device.PublicKey) };

            var wire = info.WrapAndEncrypt(app.PrivateKey, device.PublicKey, 107u, challenge: 42, messageId: 5);
            var telegram = MessageSerializer.DecryptAndUnwrap(wire, device.PrivateKey, app.PublicKey);
            Assert.Equal((MessageType.DeviceInfo, 42ul, 5ul), (telegram.MessageType, telegram.Challenge, telegram.MessageId));
            Assert.Equal(info, telegram.ParseMessage());
            // Decrypt skips the telegram and returns the parsed message directly.
            Assert.Equal(info, MessageSerializer.Decrypt(device.PrivateKey, app.PublicKey, wire));

            var request = new ReadRequest { Type = MessageType.DeviceInfo };
            Assert.Equal(request, MessageSerializer.DeserializeAndUnwrapMessage(request.WrapAndSerialize()));
        }

        [Fact]
        public void TelegramWithoutMessageClassIsUnsupported()
        {
            // Progress is a message type with no class to parse into.
            var telegram = new Telegram { MessageType = MessageType.Progress };
            Assert.Throws<UnsupportedMessageTypeException>(() => telegram.ParseMessage());
            // The SDK's general handler passes only Ok while the commands wait for Success.
            Assert.Equal(CommandResponse.Types.Status.Ok, CommandResponse.Types.Status.Success);
        }
    }
}
