/*
 * Execute passes a message handler to EnqueueAndSubscribeForMessages, which enqueues the command
 * and returns the stream kept in _observable. Run builds a WiFiOtaUpdate from the URL given to
 * SetFirmwareUrl, sends it encrypted and returns that same stream. Only a success CommandResponse
 * ends the stream.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    /// <summary>
    /// Starts a Wi-Fi firmware update from a URL; no progress values are emitted on success, only
    /// completion.
    /// </summary>
    internal class WiFiUpdateCmd : BluetoothCommand<int>, IWiFiUpdateCmd
    {
        private IObservable<int> _observable;
        private Uri _url;

        public IWiFiUpdateCmd SetFirmwareUrl(Uri url)
        {
            _url = url;
            return this;
        }


        public IObservable<int> Execute(IBluetoothDevice device)
        {
            return _observable = this.EnqueueAndSubscribeForMessages<int>(device, (msg, obs) =>
            {
                // Messages that are not CommandResponse, and responses with any other status, are
                // left to other handlers.
                if (msg is CommandResponse rsp)
                {
                    if (rsp.Status == CommandResponse.Types.Status.Success)
                    {
                        obs.OnCompleted();
                    }
                }
            });
        }

        protected override IObservable<int> Run(IBluetoothDevice device)
        {
            var msg = new WiFiOtaUpdate
            {
                Url = _url?.ToString()
            };
            Send(() => device.SendDuoEncryptedAsync(msg));
            return _observable;
        }
    }
}
