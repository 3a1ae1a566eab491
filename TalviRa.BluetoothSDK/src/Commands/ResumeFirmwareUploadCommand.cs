/*
 * Resumes an interrupted firmware upload. It sends the same firmware details as
 * StartFirmwareUpdateCommand plus the position to continue from, and uses protocol V2.
 */
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK.Commands
{
    public class ResumeFirmwareUploadCommand : StartFirmwareUpdateCommand
    {
        public ResumeFirmwareUploadCommand(FirmwareType type, uint version, uint address, uint size, ushort crc, uint resumePosition) : base(type, version, address, size, crc)
        {
            ResumePosition = resumePosition;
        }

        public uint ResumePosition { get; }

        /// <summary>
        /// Unlike the start command, any message other than an Ok response fails this command
        /// instead of being ignored.
        /// </summary>
        protected override void HandleMessage(IMessage message)
        {
            if (message is CommandResponseMessage commandResponse && commandResponse.Status == CommandResponseStatus.Ok)
            {
                Logger.Info("Resume firmware upload success");
                Complete();
            }
            else
            {
                Fail($"Unexpected message: {message}");
            }
        }

        protected override async Task Run()
        {
            // Built with protocol V2, whereas the start command uses V1.
            var newFirmwareMessage = new NewFirmwareResumeMessage(Session.ToProtocolV2(), FirmwareType, Version, Address, Size, Crc, ResumePosition);
            await Device.SendEncryptedMessageAsync(newFirmwareMessage, Session);
        }
    }
}
