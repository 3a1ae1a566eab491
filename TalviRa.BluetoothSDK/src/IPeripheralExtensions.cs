/*
 * Rx helpers over a Shiny BLE peripheral that locate GATT characteristics, send over the Nordic
 * UART service and stream notifications. Lookups resolve a service, then a characteristic, and
 * complete after the first match. Sending first enables notifications on the Nordic TX
 * characteristic so replies can arrive, then writes to RX. Receiving resolves the characteristic
 * again on each connection and flattens its notifications, and the typed variants drop results
 * with null data before converting them.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading.Tasks;
using Shiny.BluetoothLE;

namespace TalviRa.BluetoothSDK
{
    public static class IPeripheralExtensions
    {
        public static IObservable<IGattCharacteristic> KnownCharacteristic(this IPeripheral peripheral, DeviceService service, DeviceCharacteristic characteristic)
        {
            return peripheral.KnownCharacteristic(service.ToGuid(), characteristic.ToGuid());
        }
        
        public static IObservable<IGattCharacteristic> KnownCharacteristic(this IPeripheral peripheral, Guid service, Guid characteristic)
        {
            // GetKnownService emits the service, each emission maps to a characteristic lookup,
            // Merge flattens those lookups, and Take(1) ends the sequence after the first
            // characteristic, so callers get at most one value.
            return peripheral.GetKnownService(service)
                .Select(s => s.GetKnownCharacteristics(characteristic))
                .Merge()
                .Take(1);
        }

        /// <summary>
        /// The app reads from TX because the device notifies on it, and writes to RX.
        /// </summary>
        public static IObservable<IGattCharacteristic> GetNordicCharacteristicToReceiveFrom(this IPeripheral peripheral)
            => peripheral.KnownCharacteristic(DeviceService.NordicUart, DeviceCharacteristic.NordicUartTX);

        public static IObservable<IGattCharacteristic> GetNordicCharacteristicForTransmittingTo(this IPeripheral peripheral)
            => peripheral.KnownCharacteristic(DeviceService.NordicUart, DeviceCharacteristic.NordicUartRX);

        public static IObservable<IPeripheral> IfOrWhenConnected(this IPeripheral peripheral)
            => Observable.Return(peripheral).If(peripheral.IsConnected()).Merge(peripheral.WhenConnected());

        public static IObservable<IPeripheral> IfOrWhenDisconnected(this IPeripheral peripheral)
            => Observable.Return(peripheral).If(peripheral.IsDisconnected()).Merge(peripheral.WhenDisconnected());



        /// <summary>
        /// Sends data to the Nordic Duo via Bluetooth. Generic method, sends via characteristic RX of Nordic service, which has UUID 6e400002-b5a3-f393-e0a9-e50e24dcca9e.
        /// </summary>
        /// <param name="data">UTF8 encoded string of data</param>
        internal static Task SendNordicUartAsync(this IPeripheral peripheral, byte[] data)
        {
            // Each Switch keeps only the latest inner sequence, and ToTask completes once the
            // write sequence completes, which happens only after notifications are enabled.
            return peripheral.EnsureDuoIsSubscribed() // Make sure we can respond
                .Select(
                    _ => peripheral
                        .GetNordicCharacteristicForTransmittingTo()
                        .Select(c => c.Write(data))
                        .Switch()
                )
                .Switch()
                .ToTask();
        }

        internal static IObservable<Unit> EnsureDuoIsSubscribed(this IPeripheral peripheral)
        {
            return peripheral.GetNordicCharacteristicToReceiveFrom()
                .Select(c => (c as IBleCharacteristic)?.SubscribeForNotifications() ?? Observable.Return(Unit.Default))
                .Switch().Take(1);
        }

        internal static IObservable<CharacteristicGattResult> Receive(this IPeripheral peripheral, DeviceService service, DeviceCharacteristic characteristic)
        {
            // Each connection resolves the characteristic again, and Switch drops the lookup from
            // the previous connection; the outer Merge flattens each characteristic's Notify
            // stream into one sequence of results.
            return Observable.Merge(peripheral.IfOrWhenConnected().Select(p => p.KnownCharacteristic(service, characteristic)).Switch()
                .Select(x => x.Notify()));
        }

        internal static IObservable<CharacteristicGattResult> ReceiveUno(this IPeripheral peripheral)
        {
            return peripheral.Receive(DeviceService.UnoMessageService, DeviceCharacteristic.Receive);
        }
        
            
        internal static IObservable<byte[]> ReceiveUnoBytes(this IPeripheral peripheral)
            => peripheral.ReceiveUno().Where(x => x.Data != null).Select(x => x.Data);
        
        internal static IObservable<CharacteristicGattResult> ReceiveDuo(this IPeripheral peripheral)
        {
            return peripheral.Receive(DeviceService.NordicUart, DeviceCharacteristic.NordicUartTX);
        }

        internal static IObservable<string> ReceiveDuoText(this IPeripheral peripheral)
            => peripheral.ReceiveDuo().Where(result => result.Data != null).Select(result => Encoding.UTF8.GetString(result.Data));
        
        internal static IObservable<byte[]> ReceiveDuoBytes(this IPeripheral peripheral)
            => peripheral.ReceiveDuo().Where(gatt => gatt.Data != null).Select(gatt => gatt.Data);
    }
}
