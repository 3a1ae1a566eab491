/*
 * Writes Wi-Fi settings to a Duo device. Execute publishes an observable that completes through
 * CompleteOnSuccess on the command's messages, then queues the command. Run connects it and sends
 * the settings encrypted.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class WriteWiFiSettingsCmd : BluetoothCommand<Unit>, IWiFiWriteSettingsCmd
    {
        private IConnectableObservable<Unit> _hotObservable;
        /// <summary>
        /// Sent exactly as stored, so SetSettings must be called before the command runs.
        /// </summary>
        private WiFiSettings _settings;

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
            {
                SendFailed = obs.OnError;
                return Disposable.Create(device.ReceiveMessages(this).CompleteOnSuccess(obs).Dispose);
            }).Publish();

            device.EnqueueCommand(this);

            return _hotObservable;
        }

        public IWiFiWriteSettingsCmd SetSettings(WiFiSettings settings)
        {
            _settings = settings;
            return this;
        }

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            // Connects before sending so a quick reply is not missed.
            _hotObservable?.Connect();
            Send(() => device.SendDuoEncryptedAsync(_settings));
            return _hotObservable;
        }
    }
}
