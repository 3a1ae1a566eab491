using TalviRa.Abstractions;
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
        /// Finds the first concrete, closed type in this assembly that implements TBleCommand and
        /// lives in the device type's namespace. The match is exact, so types in nested namespaces
        /// are not found. The type needs a public parameterless constructor.
        /// </summary>
        public TBleCommand Create<TBleCommand>(FridayDeviceType deviceType) where TBleCommand : IBluetoothCommand
        {
            var type = typeof(TBleCommand);
            var implementations = typeof(BleCommandFactory).Assembly.GetTypes();

            var implementation = implementations.FirstOrDefault(x => x.Namespace == DeviceTypeToNamespace(deviceType) &&
                                                              type.IsAssignableFrom(x) &&
                                                              !x.IsInterface &&
                                                              !x.IsAbstract &&
                                                              !x.IsGenericTypeDefinition);
            // If nothing matches, the case is logged before NotSupportedException is thrown.
            if (implementation == null)
            {
                _logger.Report($"There is no implementation of {type.Name} for {deviceType}");
                throw new NotSupportedException();
            }

            return (TBleCommand)Activator.CreateInstance(implementation);
        }

        public IReadCmd<T> CreateRead<T>(FridayDeviceType deviceType)
            => CreateGeneric<IReadCmd<T>>(typeof(Duo.ReadCmd<>), deviceType);

        public IWriteCmd<T> CreateWrite<T>(FridayDeviceType deviceType)
            => CreateGeneric<IWriteCmd<T>>(typeof(Duo.WriteCmd<>), deviceType);

        /// <summary>
        /// Closes the generic command over the message type; only the device type the command is
        /// written for gets one.
        /// </summary>
        private TBleCommand CreateGeneric<TBleCommand>(Type definition, FridayDeviceType deviceType)
        {
            if (definition.Namespace != DeviceTypeToNamespace(deviceType))
            {
                _logger.Report($"There is no implementation of {typeof(TBleCommand).Name} for {deviceType}");
                throw new NotSupportedException();
            }

            return (TBleCommand)Activator.CreateInstance(definition.MakeGenericType(typeof(TBleCommand).GetGenericArguments()));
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
