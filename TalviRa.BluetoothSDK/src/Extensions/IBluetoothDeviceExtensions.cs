/*
 * Send and receive helpers for the Nordic UART service. Writes go to the RX characteristic of the
 * device's peripheral, and notifications from the TX characteristic come back either as raw
 * results or as UTF-8 text. ReceiveDuo can be subscribed both before and after the peripheral
 * connects.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading.Tasks;
using Shiny.BluetoothLE;

namespace TalviRa.BluetoothSDK.Extensions
{
    public static class IBluetoothDeviceExtensions
    {
        public static Task SendDuoAsync(this IBluetoothDevice device, byte[] data)
        {
            // The write observable is turned into a Task, so awaiting it waits for the write to
            // finish or fail.
            return PeripheralExtensions.WriteCharacteristic(device.Peripheral, DeviceService.NordicUart.ToGuid(), DeviceCharacteristic.NordicUartRX.ToGuid(), data).ToTask();
        }

        public static Task SendDuoAsync(this IBluetoothDevice device, string message)
        {
            return SendDuoAsync(device, Encoding.UTF8.GetBytes(message));
        }


        public static IObservable<CharacteristicGattResult> ReceiveDuo(this IPeripheral peripheral)
        {
            // Before a connection exists, subscribing to notifications is deferred until the first
            // WhenConnected signal. A connection failure is passed to the observer as an error.
            if (!peripheral.IsConnected())
            {
                return Observable.Create<CharacteristicGattResult>(obs =>
                {
                    IDisposable notifications = null;
                    var connected = peripheral
                        .WhenConnected()
                        .Take(1)
                        .Subscribe(_ =>
                        {
                            notifications = peripheral
                                .Notify(DeviceService.NordicUart.ToGuid(), DeviceCharacteristic.NordicUartTX.ToGuid())
                                .Subscribe(obs.OnNext);
                        });
                    var errorObserver = peripheral
                        .WhenConnectionFailed()
                        .Subscribe(ex => { obs.OnError(ex); });

                    // Disposing the subscription stops the connection watch, the notification
                    // stream if it has started, and the failure watch.
                    return () =>
                    {
                        connected.Dispose();
                        notifications?.Dispose();
                        errorObserver?.Dispose();
                    };
                });
            }
            else
            {
                return peripheral
                    .Notify(DeviceService.NordicUart.ToGuid(), DeviceCharacteristic.NordicUartTX.ToGuid());
            }
        }

        public static IObservable<string> ReceiveDuoText(this IPeripheral peripheral)
        {
            // Results without data are dropped, and each notification's bytes are decoded as UTF-8
            // separately.
            return peripheral.ReceiveDuo().Where(result => result.Data != null).Select((result) => Encoding.UTF8.GetString(result.Data));
        }


    }
}
