using Shiny.BluetoothLE;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace  TalviRa.BluetoothSDK
{
    /// <summary>
    /// Adds notification handling on top of the Shiny GATT characteristic.
    /// </summary>
    public interface IBleCharacteristic : IGattCharacteristic
    {
        /// <summary>
        /// Subscribes to characteristic notifications. Unsubscribes when disposed.
        /// </summary>
        /// <returns>Observable which returns Unit when subscribed</returns>
        IObservable<Unit> SubscribeForNotifications();

        /// <summary>
        /// Notifies when subscribed for notifications and new data arrives
        /// </summary>
        /// <returns>Observable with data received from device</returns>
        IObservable<byte[]> OnNotificationValue();
    }
}
