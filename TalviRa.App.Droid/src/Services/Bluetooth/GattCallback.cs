/*
 * Turns Android's GATT callback overrides into observables. Each override calls the base method,
 * then pushes its arguments as one tuple onto a private subject exposed read-only through a
 * matching property. The subjects are hot and keep no history, so a subscriber sees only callbacks
 * that arrive after it subscribes. For that reason AndroidPeripheral subscribes before each native
 * call. Failed service discovery and failed characteristic writes are logged but still pushed, so
 * waiting code sees them.
 */
using System;
using System.Reactive.Subjects;
using Android.Bluetooth;
using TalviRa;

namespace TalviRa.App.Droid.Services.Bluetooth
{
    class GattCallback : BluetoothGattCallback, IGattCallback
    {
        readonly ILogger _logger = MainApp.Resolve<ILogger>();

        readonly Subject<(BluetoothGatt, GattStatus, ProfileState)> _connectionChangedSubject = new Subject<(BluetoothGatt, GattStatus, ProfileState)>();
        readonly Subject<(BluetoothGatt, GattStatus)> _servicesSubject = new Subject<(BluetoothGatt, GattStatus)>();
        readonly Subject<(BluetoothGatt, int, GattStatus)> _mtuSubject = new Subject<(BluetoothGatt, int, GattStatus)>();
        readonly Subject<(BluetoothGatt, BluetoothGattCharacteristic, GattStatus)> _wroteCharacteristicSubject = new Subject<(BluetoothGatt, BluetoothGattCharacteristic, GattStatus)>();
        readonly Subject<(BluetoothGatt, BluetoothGattCharacteristic)> _characteristicChangedSubject = new Subject<(BluetoothGatt, BluetoothGattCharacteristic)>();
        readonly Subject<(BluetoothGatt, BluetoothGattDescriptor, GattStatus)> _wroteDescriptorSubject = new Subject<(BluetoothGatt, BluetoothGattDescriptor, GattStatus)>();


        /// <summary>
        /// Holds the GATT from the latest connection change only. The other callbacks do not update
        /// it.
        /// </summary>
        public BluetoothGatt Gatt { get; private set; }

        public IObservable<(BluetoothGatt gatt, GattStatus status, ProfileState state)> ConnectionStateChanged
            => this._connectionChangedSubject;

        public IObservable<(BluetoothGatt gatt, GattStatus status)> ServicesDiscovered
            => this._servicesSubject;

        public IObservable<(BluetoothGatt gatt, int mtu, GattStatus status)> MtuChanged
            => this._mtuSubject;


        public IObservable<(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)> WroteCharacteristic
            => this._wroteCharacteristicSubject;


        public IObservable<(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)> CharacteristicChanged
            => this._characteristicChangedSubject;

        public IObservable<(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)> WroteDescriptor
            => this._wroteDescriptorSubject;


        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            base.OnConnectionStateChange(gatt, status, newState);
            // Set before the push, so a subscriber reading Gatt sees this callback's GATT.
            this.Gatt = gatt;
            this._connectionChangedSubject.OnNext((gatt, status, newState));
        }


        public override void OnMtuChanged(BluetoothGatt gatt, int mtu, GattStatus status)
        {
            base.OnMtuChanged(gatt, mtu, status);
            // Pushed for both granted and failed requests; the status tells them apart.
            this._mtuSubject.OnNext((gatt, mtu, status));
        }


        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            base.OnServicesDiscovered(gatt, status);
            if (status != GattStatus.Success)
            {
                _logger?.Debug("Failed to discover services: " + status.GetDescription());
            }
            // Pushed whatever the status, so subscribers must check the status themselves.
            this._servicesSubject.OnNext((gatt, status));
        }


        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            base.OnCharacteristicWrite(gatt, characteristic, status);
            if (status != GattStatus.Success)
            {
                // Write failures go to Report, while failed discovery goes only to Debug.
                _logger?.Report("Char write failed: '" + status.GetDescription() + "'");
            }
            this._wroteCharacteristicSubject.OnNext((gatt, characteristic, status));
        }


        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            base.OnCharacteristicChanged(gatt, characteristic);
            // Notifications carry no status. The characteristic object holds the changed value.
            this._characteristicChangedSubject.OnNext((gatt, characteristic));
        }

        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            base.OnDescriptorWrite(gatt, descriptor, status);
            // Descriptor writes are pushed without any log line, even when they fail.
            this._wroteDescriptorSubject.OnNext((gatt, descriptor, status));
        }
    }
}
