using TalviRa.Abstractions;
using TalviRa.BluetoothSDK.Abstractions;
using TalviRa.Messages.Enumerations;
using System;
using System.Linq;

namespace TalviRa.BluetoothSDK.Commands
{
    public class BleCommandFactory : IBleCommandFactory
    {
        private readonly ILogger _logger;
        public BleCommandFactory(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Finds the first non-interface type in this assembly that implements TBleCommand and
        /// lives in the device type's namespace. The match is exact, so types in nested namespaces
        /// are not found. The type needs a public parameterless constructor.
        /// </summary>
        public TBleCommand Create<TBleCommand>(FridayDeviceType deviceType) where TBleCommand : IBluetoothCommand
        {
            var type = typeof(TBleCommand);
            var implementations = typeof(BleCommandFactory).Assembly.GetTypes();

            var implementation = implementations.FirstOrDefault(x => x.Namespace == DeviceTypeToNamespace(deviceType) &&
                                                              type.IsAssignableFrom(x) &&
                                                              !x.IsInterface);
            // If nothing matches, the case is logged before NotSupportedException is thrown.
            if (implementation == null)
            {
                _logger.Report($"There is no implementation of {type.Name} for {deviceType}");
                throw new NotSupportedException();
            }

            return (TBleCommand)Activator.CreateInstance(implementation);
        }

        /// <summary>
        /// An unknown device type throws InvalidProgramException.
        /// </summary>
        private static String DeviceTypeToNamespace(FridayDeviceType deviceType)
        {
            return deviceType switch
            {
                FridayDeviceType.Uno => "TalviRa.BluetoothSDK.Commands.Uno",
                FridayDeviceType.Duo => "TalviRa.BluetoothSDK.Commands.Duo",
                _ => throw new InvalidProgramException($"Device type {deviceType} is not known"),
            };
        }
    }
}
