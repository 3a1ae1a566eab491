/*
 * Wraps one native Android GATT service for the Shiny BLE interfaces. The constructor copies its
 * UUID and wraps each native characteristic once, and both discovery methods then serve that fixed
 * list without issuing any GATT request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Android.Bluetooth;
using TalviRa;
using Shiny.BluetoothLE;

namespace TalviRa.App.Droid.Services.Bluetooth
{
    class AndroidGattService : IGattService
    {
        readonly BluetoothGattService _nativeService;
        /// <summary>
        /// Filled once in the constructor and never changed afterwards.
        /// </summary>
        readonly List<IGattCharacteristic> _characteristics = new List<IGattCharacteristic>();

        public AndroidGattService(AndroidPeripheral peripheral, BluetoothGattService nativeService)
        {
            this.NativePeripheral = peripheral;
            this._nativeService = nativeService;
            this.Uuid = _nativeService.Uuid.ToGuid();

            // A null characteristics collection gives a service with no characteristics instead of
            // failing in the loop.
            var characteristics = _nativeService.Characteristics ?? Array.Empty<BluetoothGattCharacteristic>();
            foreach (var c in characteristics)
                _characteristics.Add(new AndroidGattCharacteristic(this, c));
        }


        public Guid Uuid
        {
            get;
        }


        public IObservable<IGattCharacteristic> DiscoverCharacteristics()
            => ReactiveExtensions.Return<IGattCharacteristic>(_characteristics);


        /// <summary>
        /// Matches by exact UUID. Ids that are not present are just absent, so passing no ids
        /// yields nothing.
        /// </summary>
        public IObservable<IGattCharacteristic> GetKnownCharacteristics(params Guid[] characteristicIds)
            => this
                .DiscoverCharacteristics()
                .Where(c => characteristicIds.Contains(c.Uuid));
        public IPeripheral Peripheral => this.NativePeripheral;
        internal AndroidPeripheral NativePeripheral { get; }

    }
}
