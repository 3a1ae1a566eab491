/*
 * Duo version of the configuration step: Init records the step and returns the same instance, but
 * Run sends nothing to the device and completes at once.
 */
using System.Threading.Tasks;
using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class WriteConfigurationCmd : BluetoothCommand, IWriteConfigurationCmd
    {
        public ConfigurationStep ConfigurationStep { get; private set; }

        public IWriteConfigurationCmd Init(ConfigurationStep configurationStep)
        {
            this.ConfigurationStep = configurationStep;
            return this;
        }

        protected override Task Run()
        {
            this.Complete();
            return Task.CompletedTask;
        }
    }
}
