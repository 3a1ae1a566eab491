// Stand-in for Shiny.BluetoothLE: the central's interfaces (the members the app and SDK call through them), its result types, and PeripheralExtensions.
using System;
using System.Collections.Generic;
using System.Reactive.Linq;

namespace Shiny.BluetoothLE
{
    public interface IBleManager
    {
        AccessState Status { get; }
        bool IsScanning { get; }
        IObservable<IEnumerable<IPeripheral>> GetConnectedPeripherals(Guid? serviceUuid = null);
        IObservable<IPeripheral> GetKnownPeripheral(Guid peripheralUuid);
        IObservable<ScanResult> Scan(ScanConfig config = null);
        void StopScan();
        IObservable<AccessState> WhenStatusChanged();
    }

    public interface IPeripheral
    {
        string Name { get; }
        Guid Uuid { get; }
        ConnectionState Status { get; }
        void CancelConnection();
        void Connect(ConnectionConfig config = null);
        IObservable<IGattService> GetKnownService(Guid serviceUuid);
        IObservable<BleException> WhenConnectionFailed();
        IObservable<ConnectionState> WhenStatusChanged();
    }

    /// <summary>
    /// Declares no members in this stub, unlike Shiny, whose ICanRequestMtu lets the caller request
    /// a larger MTU from the peripheral.
    /// </summary>
    public interface ICanRequestMtu
    {
    }

    public interface IGattService
    {
        Guid Uuid { get; }
        IObservable<IGattCharacteristic> GetKnownCharacteristics(params Guid[] characteristicIds);
    }

    public interface IGattCharacteristic
    {
        Guid Uuid { get; }
        IObservable<CharacteristicGattResult> Notify(bool sendHookEvent = false, bool useIndicationIfAvailable = false);
        IObservable<CharacteristicGattResult> Write(byte[] value, bool withResponse = true);
    }

    public interface IGattDescriptor
    {
        Guid Uuid { get; }
        IObservable<DescriptorGattResult> Write(byte[] data);
    }

    public interface IAdvertisementData
    {
        ManufacturerData ManufacturerData { get; }
    }

    public enum ConnectionState
    {
        Disconnected = 0,
        Connecting,
        Connected,
        Disconnecting
    }

    /// <summary>
    /// The GATT characteristic property bits.
    /// </summary>
    [Flags]
    public enum CharacteristicProperties
    {
    }

    public enum CharacteristicResultType
    {
        Write,
        Notification
    }

    /// <summary>
    /// Empty in this stub, so a scan cannot be given settings such as service UUID filters, unlike
    /// Shiny's ScanConfig.
    /// </summary>
    public class ScanConfig
    {
    }

    public class ConnectionConfig
    {
        public bool AutoConnect { get; set; } = true;
    }

    public class ScanResult
    {
        public ScanResult(IPeripheral peripheral, int rssi, IAdvertisementData advertisementData)
        {
            Peripheral = peripheral;
            Rssi = rssi;
            AdvertisementData = advertisementData;
        }

        public IPeripheral Peripheral { get; }
        public int Rssi { get; }
        public IAdvertisementData AdvertisementData { get; }
    }

    public class ManufacturerData
    {
        public ManufacturerData(ushort companyId, byte[] data)
        {
            CompanyId = companyId;
            Data = data;
        }

        public ushort CompanyId { get; }

        /// <summary>
        /// The bytes after the company id.
        /// </summary>
        public byte[] Data { get; }
    }

    /// <summary>
    /// Empty in this stub, unlike Shiny, whose AdvertisementServiceData carries a service UUID and
    /// its data.
    /// </summary>
    public class AdvertisementServiceData
    {
    }

    public class CharacteristicGattResult
    {
        public CharacteristicGattResult(IGattCharacteristic characteristic, byte[] data, CharacteristicResultType type)
        {
            Characteristic = characteristic;
            Data = data;
            Type = type;
        }

        public IGattCharacteristic Characteristic { get; }
        public byte[] Data { get; }
        public CharacteristicResultType Type { get; }
    }

    public class DescriptorGattResult
    {
        public DescriptorGattResult(IGattDescriptor descriptor, byte[] data)
        {
            Descriptor = descriptor;
            Data = data;
        }

        public IGattDescriptor Descriptor { get; }
        public byte[] Data { get; }
    }

    public class BleException : Exception
    {
        public BleException(string message) : base(message)
        {
        }

        public BleException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public static class PeripheralExtensions
    {
        public static bool IsConnected(this IPeripheral peripheral) => peripheral.Status == ConnectionState.Connected;

        public static bool IsDisconnected(this IPeripheral peripheral) => peripheral.Status == ConnectionState.Disconnected;

        public static IObservable<IPeripheral> WhenConnected(this IPeripheral peripheral)
            => peripheral.WhenStatusChanged().Where(x => x == ConnectionState.Connected).Select(_ => peripheral);

        public static IObservable<IPeripheral> WhenDisconnected(this IPeripheral peripheral)
            => peripheral.WhenStatusChanged().Where(x => x == ConnectionState.Disconnected).Select(_ => peripheral);

        /// <summary>
        /// Enables notifications on the characteristic and emits each value it sends.
        /// </summary>
        public static IObservable<CharacteristicGattResult> Notify(this IPeripheral peripheral, Guid serviceUuid, Guid characteristicUuid)
            => peripheral.GetKnownCharacteristic(serviceUuid, characteristicUuid).Select(c => c.Notify()).Switch();

        public static IObservable<CharacteristicGattResult> WriteCharacteristic(this IPeripheral peripheral, Guid serviceUuid, Guid characteristicUuid, byte[] data, bool withResponse = true)
            => peripheral.GetKnownCharacteristic(serviceUuid, characteristicUuid).Select(c => c.Write(data, withResponse)).Switch();

        /// <summary>
        /// The characteristic of the discovered services, or a BleException when the peripheral has none by these ids.
        /// </summary>
        static IObservable<IGattCharacteristic> GetKnownCharacteristic(this IPeripheral peripheral, Guid serviceUuid, Guid characteristicUuid)
            => peripheral.GetKnownService(serviceUuid)
                .Select(s => s.GetKnownCharacteristics(characteristicUuid))
                .Merge()
                .FirstOrDefaultAsync()
                .Select(c => c ?? throw new BleException($"Characteristic {characteristicUuid} of service {serviceUuid} not found"));
    }
}
