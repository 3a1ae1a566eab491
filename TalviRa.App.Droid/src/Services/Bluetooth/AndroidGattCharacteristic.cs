/*
 * Wraps an Android GATT characteristic and uses the owning peripheral's callbacks to learn the
 * results of its operations. Writes go through DoRequest and finish on the matching
 * WroteCharacteristic callback. Notifications take two steps. First SubscribeForNotifications
 * finds the client configuration descriptor, turns notifications on locally and writes the enable
 * value to that descriptor. Only after that does Notify start relaying CharacteristicChanged
 * events for this UUID. Reads are not supported.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Android.Bluetooth;

using TalviRa;
using TalviRa.BluetoothSDK;

using static TalviRa.BluetoothSDK.Constants.UUID;


using Shiny.BluetoothLE;


using static Shiny.BluetoothLE.CharacteristicResultType;


namespace TalviRa.App.Droid.Services.Bluetooth
{
    class AndroidGattCharacteristic : IBleCharacteristic
    {
        readonly BluetoothGattCharacteristic _native;
        IObservable<Unit> _subscribeObservable;


        public AndroidGattCharacteristic(AndroidGattService service, BluetoothGattCharacteristic nativeCharacteristic)
        {
            NativeService = service;
            _native = nativeCharacteristic;

            Uuid = _native.Uuid.ToGuid();
        }


        public IGattService Service => NativeService;
        public Guid Uuid { get; }
        public bool IsNotifying { get; private set; }


        /// <summary>
        /// The native property flags are cast straight to the Shiny enum, with no mapping.
        /// </summary>
        public CharacteristicProperties Properties => (CharacteristicProperties)_native.Properties;


        internal AndroidGattService NativeService { get; }


        AndroidPeripheral Peripheral 
            => NativeService.NativePeripheral;


        public IObservable<IGattDescriptor> DiscoverDescriptors()
        {
            return Observable.Create<IGattDescriptor>(obs =>
            {
                // Descriptors come from the native list this object already holds, so the sequence
                // emits them at once and completes. A null list gives an empty sequence.
                foreach (var native in _native.Descriptors ?? Array.Empty<BluetoothGattDescriptor>())
                    obs.OnNext(new AndroidGattDescriptor(this, native));

                obs.OnCompleted();
                return Disposable.Empty;
            });
        }


        public IObservable<CharacteristicGattResult> Notify(bool sendHookEvent = false, bool useIndicationIfAvailable = false)
        {
            // Notification payloads are relayed only after the subscription step has produced its
            // single value; Merge flattens the inner value stream.
            return this.SubscribeForNotifications()
                .Select(_ => this.OnNotificationValue()
                .Select(data => new CharacteristicGattResult(this, data, CharacteristicResultType.Notification)))
                .Merge();
        }


        public IObservable<Unit> SubscribeForNotifications()
        {
            // Once notifications are enabled, later callers get a value at once. While enabling is
            // still in progress, they share the cached sequence instead of writing the descriptor
            // again.
            if (IsNotifying)
                return Observable.Return(Unit.Default);

            if (_subscribeObservable != null)
                return _subscribeObservable;


            // The descriptor write sequence does not complete on its own, so Take(1) ends the
            // chain after the first write result. Replay(1) with RefCount lets concurrent
            // subscribers share one enable request and all see its value.
            _subscribeObservable = this
                .DiscoverDescriptors()
                .FirstAsync(x => x.Uuid == ClientCharacteristicConfigurationDescriptor)
                .Do(_ => Peripheral.Gatt?.SetCharacteristicNotification(_native, true))
                .Select(descriptor => descriptor
                    .Write(BluetoothGattDescriptor.EnableNotificationValue.ToArray())
                    .Do(_ => IsNotifying = true)
                    .Select(_ => Unit.Default))
                .Switch()
                .Take(1)
                .Replay(1)
                .RefCount();


            return _subscribeObservable;
        }


        /// <summary>
        /// The payload is read from the held native characteristic, not from the callback argument,
        /// and null values are dropped.
        /// </summary>
        public IObservable<byte[]> OnNotificationValue()
        {
            return Peripheral
                .Callbacks
                .CharacteristicChanged
                .Where(x => x.characteristic?.Uuid == _native.Uuid)
                .Select(x => _native.GetValue())
                .WhereNotNull();
        }


        public IObservable<CharacteristicGattResult> Read()
            => throw new NotSupportedException();


        public IObservable<CharacteristicGattResult> Write(byte[] value, bool withResponse = true)
        {
            return Observable.Create<CharacteristicGattResult>(obs =>
                this.Peripheral.Callbacks.DoRequest(
                    x => x.Gatt.WriteCharacteristic(_native, value, (int)(withResponse ? GattWriteType.Default : GattWriteType.NoResponse)),
                    x => x.characteristic?.Uuid == _native.Uuid,
                    x =>
                    {
                        if (x.status == GattStatus.Success)
                        {
                            obs.Respond(new CharacteristicGattResult(this, null, CharacteristicResultType.Write));
                        }
                        else
                        {
                            var desc = x.status.GetDescription();
                            obs.OnError(new BleException($"Failed to write characteristic {desc}"));
                        }
                    }
                )
            );

        }
    }
}
