/*
 * Starts a WiFi scan on the lock and raises WiFiDiscovered for each network it reports. Run sends
 * an encrypted v2 scan request. A Scanning event report completes the command, and any other event
 * report fails it. After completing, a handler on Device.OnDataReceived feeds each parsed
 * WiFiScanResponseMessage back into HandleMessage until another Scanning report detaches it.
 */
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK.Commands
{
    public class WiFiScanCommand : BluetoothCommand
    {
        public event System.EventHandler<WiFiEventArgs> WiFiDiscovered;

        /// <summary>
        /// Set by this scan's Scanning report; networks heard before it are an earlier scan's.
        /// </summary>
        private bool _scanning;

        protected override async Task Run()
        {
            var message = new WiFiScanMessage(Session.ToProtocolV2());
            await Device.SendEncryptedMessageAsync(message, Session);
        }

        protected override void HandleMessage(IMessage message)
        {
            if (message is EventReportMessage eventReport)
            {
                Logger.Debug($"WiFi: {eventReport}");
                if (eventReport.Status == EventStatus.Scanning)
                {
                    _scanning = true;
                    Complete();
                    // Complete stops listening, but the networks found arrive after the report; they
                    // are this scan's until the next scan reports Scanning.
                    System.EventHandler<EnvelopeReceivedEventArgs> networks = null;
                    // Declared null first so the lambda can remove itself. Each scan adds its own
                    // handler, and the next Scanning report removes it.
                    networks = (sender, args) =>
                    {
                        // Re-entering HandleMessage with _scanning already true raises
                        // WiFiDiscovered.
                        if (args.Parsed is WiFiScanResponseMessage found) HandleMessage(found);
                        else if (args.Parsed is EventReportMessage next && next.Status == EventStatus.Scanning) Device.OnDataReceived -= networks;
                    };
                    Device.OnDataReceived += networks;
                }
                else
                {
                    // Any status other than Scanning means the scan never started.
                    Fail("Failed to start WiFi scan");
                }
            }
            else if (_scanning && message is WiFiScanResponseMessage wiFiScanResponseMessage)
            {
                // Results that arrive before this scan's Scanning report are dropped by the
                // _scanning check.
                WiFiDiscovered?.Invoke(this, new WiFiEventArgs(wiFiScanResponseMessage.SSID, wiFiScanResponseMessage.RSSI));
                Logger.Verbose("Found WiFi: " + wiFiScanResponseMessage.SSID);
            }
        }
    }
}
