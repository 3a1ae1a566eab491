using System;
using System.Reactive.Linq;

using Android.Bluetooth;

namespace TalviRa.App.Droid.Services.Bluetooth
{
    /// <summary>
    /// Native GATT callbacks exposed as observable streams, each carrying the gatt instance plus
    /// the callback's arguments.
    /// </summary>
    interface IGattCallback
    {
        /// <summary>
        /// The GATT connection the callbacks last reported on.
        /// </summary>
        BluetoothGatt Gatt { get; }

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

    static class GattCallbackExtensions
    {
        /// <summary>
        /// Listens for the first matching write result, then sends the request, so a fast reply is
        /// not missed. Disposing stops listening.
        /// </summary>
        public static IDisposable DoRequest(this IGattCallback callbacks, Action<IGattCallback> request,
            Func<(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status), bool> filter,
            Action<(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)> onResult)
        {
            var subscription = callbacks.WroteCharacteristic.Where(filter).Take(1).Subscribe(onResult);
            request(callbacks);
            return subscription;
        }
    }
}
