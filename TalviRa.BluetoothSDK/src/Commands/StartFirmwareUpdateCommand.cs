/*
 * Announces a new firmware image (type, version, address, size and CRC) to the lock in an
 * encrypted protocol V1 message. It completes when the lock accepts it with an Ok response.
 */
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK.Commands
{
    public class StartFirmwareUpdateCommand : BluetoothCommand
    {
        public StartFirmwareUpdateCommand(FirmwareType type, uint version, uint address, uint size, ushort crc)
        {
            FirmwareType = type;
            Version = version;
            Address = address;
            Size = size;
            Crc = crc;
        }

        public FirmwareType FirmwareType { get; }
        public uint Version { get; }
        public uint Address { get; }
        public uint Size { get; }
        public ushort Crc { get; }

        protected override void HandleMessage(IMessage message)
        {
            // Every reply is logged. Anything other than an Ok response is ignored and the command
            // keeps waiting for another reply.
            Logger.Debug(message.ToString());

            if (message is CommandResponseMessage commandResponse && commandResponse.Status == CommandResponseStatus.Ok)
            {
                Complete();
            }
        }

        protected override async Task Run()
        {
            // The protocol carries the session's next sequence number and the UTC time corrected
            // by the session's time drift.
            var newFirmwareMessage = new NewFirmwareMessage(Session.ToProtocolV1(), FirmwareType, Version, Address, Size, Crc);

            Logger.Debug($"New FW: {FirmwareType} Version: {Version} \tAddress: {Address} \tSize: {Size} \tCrc: {Crc}");
            // The log entry holds the session key ID and the full serialized message in hex.
            Logger.Debug($"Sending new firmware message. Key: {Session.KeyId} \tMessage: {newFirmwareMessage.ToBytes().Hex()}");

            await Device.SendEncryptedMessageAsync(newFirmwareMessage, Session);
        }
    }
}
