using TalviRa.BluetoothSDK.Models;
using Shiny.BluetoothLE;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// Entry point for scanning and for keeping track of known locks. Devices in setup mode are
    /// reported through DeviceNeedingSetup, not WhenDeviceDiscovered.
    /// </summary>
    public interface IBluetoothService
    {
        /// <summary>
        /// Notifies a device that is in setup mode and advertising data. The app should run setup mode.
        /// </summary>
        event EventHandler<BluetoothDeviceEventArgs> DeviceNeedingSetup;

        /// <summary>
        /// Notifies when scan has found a device for the first time
        /// </summary>
        event EventHandler<BluetoothDeviceEventArgs> DeviceDiscovered;

        /// <summary>
        /// Notifies devices that don't need setup when discovered
        /// </summary>
        IObservable<IBluetoothDevice> WhenDeviceDiscovered { get; }

        /// <summary>
        /// Contains known devices
        /// </summary>
        ISet<IBluetoothDevice> KnownDevices { get; }

        /// <summary>
        /// Get reference to Custom BLE Manager SDK
        /// </summary>
        IBleManager Manager { get; }

        /// <summary>
        /// Starts scanning for "friday" and "home" services
        /// </summary>
        Task StartScan();

        /// <summary>
        /// Stop a running scan
        /// </summary>
        void StopScan();

        /// <summary>
        /// Resets known device by clearing and scanning again
        /// </summary>
        void ResetDevices();

        /// <summary>
        /// Scans and connects to a specific peripheral with a manufacturer id provided
        /// </summary>
        /// <param name="manufacturerID">The manufacturer id to scan for</param>
        IObservable<IBluetoothDevice> ScanForPeripheral(string manufacturerID);
        
        /// <summary>
        /// Get a known device by a certain manufacturer id.
        /// </summary>
        /// <param name="manufacturerID">The manufacturer id for a specific lock</param>
        IBluetoothDevice GetBluetoothDevice(string manufacturerID);

        IObservable<IBluetoothDevice> GetKnownDevice(string manufacturerId);

        /// <summary>
        /// Reports peripherals found in firmware update mode.
        /// </summary>
        IObservable<IPeripheral> GetDFUs();
    }
}
