/*
 * Sends one configuration step to the lock as an encrypted message and completes when the lock
 * answers with an Ok command response.
 */
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK.Commands
{
    public class ConfigurationStepCommand : BluetoothCommand
    {
        private readonly ConfigurationStep _step;

        /// <summary>
        /// Application firmware version from which the lock is addressed with protocol V2.
        /// </summary>
        private const uint MinimumProtocolV2SupportVersion = 94;

        public ConfigurationStepCommand(ConfigurationStep step)
        {
            _step = step;
        }

        protected override async Task Run()
        {
            var entryMessage = new ConfigurationStepMessage(GetProtocol(Device, Session), _step);
            await Device.SendEncryptedMessageAsync(entryMessage, Session);
        }

        protected override void HandleMessage(IMessage message)
        {
            // Any other message is ignored here, and the command keeps waiting; a rejected
            // response is reported only through the base class's OnCommandError.
            if (message is CommandResponseMessage commandResponse && commandResponse.Status == CommandResponseStatus.Ok)
            {
                Complete();
            }
        }

        private static IProtocol GetProtocol(IBluetoothDevice device, IBluetoothSession session)
        {
            // Application version 94 or higher selects V2, while 93 selects V1. With no DeviceInfo
            // the lifted comparison is false, so V1 is used.
            return device.DeviceInfo?.Version.Application >= MinimumProtocolV2SupportVersion
                ? session.ToProtocolV2()
                : session.ToProtocolV1();
        }
    }
}
