using System;
using System.Reactive.Linq;

using Android.Bluetooth;

using Shiny.BluetoothLE;


namespace TalviRa.App.Droid.Services.Bluetooth
{
    /// <summary>
    /// Wraps one native descriptor of the given characteristic.
    /// </summary>
    class AndroidGattDescriptor : IGattDescriptor
    {
        readonly BluetoothGattDescriptor _native;
        readonly AndroidGattCharacteristic _characteristic;


        public AndroidGattDescriptor(AndroidGattCharacteristic characteristic, BluetoothGattDescriptor nativeDescriptor)
        {
            _characteristic = characteristic;
            _native = nativeDescriptor;

            Uuid = _native.Uuid.ToGuid();
        }


        public IGattCharacteristic Characteristic 
            => _characteristic;


        public Guid Uuid { get; }

        AndroidPeripheral Peripheral 
            => _characteristic.NativeService.NativePeripheral;


        public IObservable<DescriptorGattResult> Read()
            => throw new NotSupportedException();


        /// <summary>
        /// The write is issued on subscribe, after the callback is listened for, so a fast
        /// callback is not missed. The result sequence never completes on its own; callers take
        /// what they need.
        /// </summary>
        public IObservable<DescriptorGattResult> Write(byte[] data)
        {
            return Observable.Create<DescriptorGattResult>(obs =>
            {
                var subscription = Peripheral
                    .Callbacks
                    .WroteDescriptor
                    .Where(x => x.descriptor == _native)
                    .Select(x => new DescriptorGattResult(this, _native.GetValue()))
                    .Subscribe(obs);
                Peripheral.WriteDescriptor(_native, data);
                return subscription;
            });
        }
    }
}
