/*
 * Sends a configuration step to an Uno device as an encrypted message. Run chooses the protocol
 * from the device's application version, wraps the step in a ConfigurationStepMessage and sends it
 * over the session. HandleMessage completes the command only on a successful
 * CommandResponseMessage; any other reply leaves it pending.
 */
using System;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.BluetoothSDK.Commands.Uno
{
    internal class WriteConfigurationCmd : BluetoothCommand, IWriteConfigurationCmd
    {
        /// <summary>
        /// Devices whose application version is 94 or higher use protocol v2; version 93 uses v1.
        /// </summary>
        private const uint MinimumProtocolV2SupportVersion = 94;

        public ConfigurationStep ConfigurationStep { get; private set; }

        public IWriteConfigurationCmd Init(ConfigurationStep configurationStep)
        {
            this.ConfigurationStep = configurationStep;
            return this;
        }

        protected override async Task Run()
        {
            var protocol = GetProtocol(this.Device, this.Session);
            var message = new ConfigurationStepMessage(protocol, this.ConfigurationStep);
            await this.Device.SendEncryptedMessageAsync(message, this.Session);
        }

        protected override void HandleMessage(IMessage message)
        {
            // A response with any status other than Success does not complete or fail the command.
            if (message is CommandResponseMessage commandResponseMessage && commandResponseMessage.Status == CommandResponseStatus.Success)
            {
                this.Complete();
            }
        }

        private static IProtocol GetProtocol(IBluetoothDevice device, IBluetoothSession session)
        {
            // If DeviceInfo is null, the lifted comparison is false, so protocol v1 is used.
            if (device.DeviceInfo?.Version.Application >= MinimumProtocolV2SupportVersion)
            {
                return session.ToProtocolV2();
            }

            return session.ToProtocolV1();
        }
    }
}
