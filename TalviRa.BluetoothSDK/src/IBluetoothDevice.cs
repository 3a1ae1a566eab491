using TalviRa.BluetoothSDK.Events;
using TalviRa.BluetoothSDK.Models;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Protocol;
using Shiny.BluetoothLE;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// One lock seen over BLE. It carries its scan state, its session, and a per-device command
    /// queue.
    /// </summary>
    public interface IBluetoothDevice : INotifyPropertyChanged
    {
        [Obsolete]
        event EventHandler<BasicInfoEventArgs> OnBasicInfoReceived;

        /// <summary>
        /// A whole Uno envelope arrived; the event-based commands read their replies from it.
        /// </summary>
        event EventHandler<EnvelopeReceivedEventArgs> OnDataReceived;
        event EventHandler<ConnectEventArgs> OnConnect;
        event EventHandler OnDisconnect;

        /// <summary>
        /// Notifies when device and services are discovered
        /// </summary>
        IObservable<IBluetoothDevice> OnConnected { get; }

        /// <summary>
        /// Notifies when device is disconnected
        /// </summary>
        IObservable<IBluetoothDevice> OnDisconnected { get; }

        /// <summary>
        /// Notifies when device is advertising data that changed
        /// </summary>
        IObservable<IBluetoothDevice> OnAdvertismentChanged { get; }

        /// <summary>
        /// Notifies when device disappears from scanning
        /// </summary>
        IObservable<IBluetoothDevice> OnDisappear { get; }

        string Name { get; }
        string ManufacturerID { get; }
        /// <summary>
        /// DeviceInfo and AdvertisementData are settable so the scanner can refresh them on new
        /// data.
        /// </summary>
        IDeviceInfo DeviceInfo { get; set; }
        FridayDeviceType DeviceType { get; }
        IBluetoothSession Session { get; }
        IPeripheral Peripheral { get; }
        AdvertisementData AdvertisementData { get; set; }

        /// <summary>
        /// Provides an indicator if the lock is in a setup mode.
        /// </summary>
        bool IsInSetupMode { get; }

        /// <summary>
        /// IsTimeInvalid and TimeDrift in the session both describe the lock clock relative to the
        /// app.
        /// </summary>
        bool IsReachable { get; }
        bool IsTimeInvalid { get; }

        DateTime LastSeen { get; }

        /// <summary>
        /// Last RSSI received
        /// </summary>
        int LatestRSSI { get; }

        /// <summary>
        /// Average RSSI
        /// </summary>
        int AverageRSSI { get; }

        /// <summary>
        /// Start the generic connect process to the Bluetooth device
        /// </summary>
        void Connect(bool timeout = true);

        /// <summary>
        /// Start the disconnect process of the Bluetooth device
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Keep connection open after command has started
        /// </summary>
        void PersistConnection();

        /// <summary>
        /// Close if already open open persistent ble connection
        /// </summary>
        void StopPersistantConnection();

        /// <summary>
        /// Commands run one at a time in priority order. HasCommand checks for a queued command of
        /// the given type.
        /// </summary>
        void EnqueueCommand(IBluetoothCommand command, CommandPriority priority = CommandPriority.Low);
        bool HasCommand(Type command);
        /// <summary>
        /// Drops all pending commands. Their observables may then never complete.
        /// </summary>
        void ResetCommandQueue();

        Task<bool> SendAsync(byte[] bytes, DeviceService service = DeviceService.Send, DeviceCharacteristic characteristic = DeviceCharacteristic.Send);
        Task<bool> SendEncryptedMessageAsync(IMessage message, IBluetoothSession session);
        Task<bool> SendEncryptedEnvelopeAsync(IEnvelope envelope, IBluetoothSession session);
    }
}
