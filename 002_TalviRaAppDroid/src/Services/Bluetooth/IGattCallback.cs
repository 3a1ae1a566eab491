using System;

using Android.Bluetooth;

namespace TalviRa.App.Droid.Services.Bluetooth
{
    /// <summary>
    /// Native GATT callbacks exposed as observable streams, each carrying the gatt instance plus
    /// the callback's arguments.
    /// </summary>
    interface IGattCallback
    {
        IObservable<(BluetoothGatt gatt, GattStatus status, ProfileState state)> ConnectionStateChanged { get; }


        IObservable<(BluetoothGatt gatt, GattStatus status)> ServicesDiscovered { get; }


        IObservable<(BluetoothGatt gatt, int mtu, GattStatus status)> MtuChanged { get; }


        IObservable<(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)> WroteCharacteristic { get; }


        /// <summary>
        /// Carries no value, so subscribers read it from the characteristic object.
        /// </summary>
        IObservable<(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)> CharacteristicChanged { get; }


        IObservable<(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)> WroteDescriptor { get; }
    }
}
