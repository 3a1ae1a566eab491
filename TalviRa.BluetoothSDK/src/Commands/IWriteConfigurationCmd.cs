using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Writes one configuration step to the lock.
    /// </summary>
    public interface IWriteConfigurationCmd : IBluetoothCommand
    {
        ConfigurationStep ConfigurationStep { get; }

        IWriteConfigurationCmd Init(ConfigurationStep configurationStep);
    }
}
