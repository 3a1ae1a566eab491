using System;
using System.Reactive.Linq;
using Shiny.BluetoothLE;

namespace TalviRa.BluetoothSDK
{
    public static class BluetoothUtils
    {
        /// <summary>
        /// Seconds a disconnect is given before the caller goes on anyway.
        /// </summary>
        public const int RECONNECT_TIMEOUT_SEC = 5;

        public static bool Alive(this IBluetoothDevice device) => device.Peripheral?.IsConnected() == true;

        public static void HotOnceAndForget<T>(this IObserver<T> observer, T value)
        {
            observer.OnNext(value);
            observer.OnCompleted();
        }

        /// <summary>
        /// Listens to the device's messages from when the command runs, before its Run sends, so
        /// it hears no reply to the commands before it and misses none of its own; a device between
        /// peripherals (after a disconnect) is listened to once it has one again. The handler turns
        /// messages into the command's results.
        /// </summary>
        public static IObservable<T> EnqueueAndSubscribeForMessages<T>(this IBluetoothCommand command, IBluetoothDevice device, Action<Google.Protobuf.IMessage, IObserver<T>> onMessage, CommandPriority priority = CommandPriority.Low)
        {
            var results = command as Commands.BluetoothCommand<T>;
            var observable = Observable.Create<T>(obs =>
                {
                    if (results != null) results.SendFailed = obs.OnError;
                    return device
                        .IfPropertyIsValueOrOnFirstChange(nameof(IBluetoothDevice.Peripheral), () => device.Peripheral != null)
                        .SelectMany(_ => device.ReceiveMessages(command))
                        .Subscribe(msg => onMessage(msg, obs), obs.OnError);
                })
                .Replay();
            if (results != null)
            {
                results.Results = observable;
            }

            device.EnqueueCommand(command, priority);

            return observable;
        }
    }
}
