// Stand-in for Nordic's Android DFU library (bound as Laerdal.Xamarin.Dfu.Android): the initiator
// starts the app's DfuBaseService, which checks that the device is in range, reads the firmware parts
// (.bin) of the zip and reports progress worked out from their sizes in 4 KiB data objects, without
// sending anything to the device; each step reaches the registered progress listeners and a
// notification that opens the service's NotificationTarget.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using AndroidX.Core.App;

namespace Laerdal.Xamarin.Dfu.Android
{
    public class DfuServiceInitiator : Java.Lang.Object
    {
        internal const string NotificationChannelId = "dfu";

        public DfuServiceInitiator(string deviceAddress)
        {
            DeviceAddress = deviceAddress;
        }

        internal string DeviceAddress { get; }
        internal string DeviceName { get; private set; }
        internal long PrepareDataObjectDelay { get; private set; }
        internal string ZipPath { get; private set; }

        public DfuServiceInitiator SetDeviceName(string name)
        {
            DeviceName = name;
            return this;
        }

        /// <summary>
        /// The flag is ignored. The real initiator passes it on to the service, which keeps or
        /// removes the bond after the update.
        /// </summary>
        public DfuServiceInitiator SetKeepBond(bool keepBond) => this;

        /// <summary>
        /// Milliseconds to wait before each data object is sent.
        /// </summary>
        public DfuServiceInitiator SetPrepareDataObjectDelay(long delay)
        {
            PrepareDataObjectDelay = delay;
            return this;
        }

        public DfuServiceInitiator SetZip(string path)
        {
            ZipPath = path;
            return this;
        }

        public static void CreateDfuNotificationChannel(Context context)
        {
            var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            using var name = new Java.Lang.String("DFU");
            manager.CreateNotificationChannel(new NotificationChannel(NotificationChannelId, name, NotificationImportance.Low)
            {
                Description = "Shows the progress of firmware updates"
            });
        }

        /// <summary>
        /// Creates the given DfuBaseService and lets it run the update in the background.
        /// </summary>
        public DfuServiceController Start(Context context, Java.Lang.Class service)
        {
            // The service is built by reflection and run on the thread pool instead of being
            // started through an intent. The returned controller has none of the real one's pause,
            // resume or abort.
            var instance = (DfuBaseService)Activator.CreateInstance(service.Type, nonPublic: true);
            instance.OnCreate();
            Task.Run(() => instance.Run(this));
            return new DfuServiceController();
        }
    }

    public class DfuServiceController : Java.Lang.Object
    {
        internal DfuServiceController()
        {
        }
    }

    public class DfuProgressListenerAdapter : Java.Lang.Object
    {
        public virtual void OnDeviceConnected(string deviceAddress)
        {
        }

        public virtual void OnDfuProcessStarted(string deviceAddress)
        {
        }

        public virtual void OnProgressChanged(string deviceAddress, int percent, float speed, float avgSpeed, int currentPart, int partsTotal)
        {
        }

        public virtual void OnDfuCompleted(string deviceAddress)
        {
        }

        public virtual void OnError(string deviceAddress, int error, int errorType, string message)
        {
        }
    }

    /// <summary>
    /// Where progress listeners register to hear every DFU run.
    /// </summary>
    public static class DfuServiceListenerHelper
    {
        internal static readonly List<DfuProgressListenerAdapter> Listeners = new List<DfuProgressListenerAdapter>();

        /// <summary>
        /// The context is not used. Every registered listener hears every device's events, and a
        /// listener added twice is called twice.
        /// </summary>
        public static void RegisterProgressListener(Context context, DfuProgressListenerAdapter listener)
        {
            lock (Listeners)
                Listeners.Add(listener);
        }

        public static void UnregisterProgressListener(Context context, DfuProgressListenerAdapter listener)
        {
            lock (Listeners)
                Listeners.Remove(listener);
        }

        internal static void Report(Action<DfuProgressListenerAdapter> report)
        {
            DfuProgressListenerAdapter[] listeners;
            lock (Listeners)
                listeners = Listeners.ToArray();
            foreach (var listener in listeners)
                report(listener);
        }
    }

    /// <summary>
    /// The Android service that performs the transfer.
    /// </summary>
    public abstract class DfuBaseService : Service
    {
        const int ErrorDeviceNotFound = 1;
        const int ErrorFileNotFound = 2;
        const int ErrorFileInvalid = 3;
        const int ErrorTypeOther = 0;
        const int NotificationId = 1000;
        const int ObjectSize = 4096;
        const string ExtraDeviceAddress = "deviceAddress";

        /// <summary>
        /// The activity that the service's notification opens.
        /// </summary>
        protected abstract Java.Lang.Class NotificationTarget { get; }

        internal void Run(DfuServiceInitiator settings)
        {
            var address = settings.DeviceAddress;
            Notify(address, $"Connecting to {settings.DeviceName ?? address}");

            if (!BluetoothAdapter.InRange().Any(d => d.Address == address))
            {
                Fail(address, ErrorDeviceNotFound, "Device not found");
                return;
            }

            DfuServiceListenerHelper.Report(l => l.OnDeviceConnected(address));

            List<byte[]> parts;
            try
            {
                using var zip = ZipFile.OpenRead(settings.ZipPath);
                // Only .bin entries count. Other entries, such as the manifest and the .dat init
                // packets of a DFU zip, are never read, whereas the real library sends the init
                // packet before each firmware part.
                parts = zip.Entries.Where(e => e.Name.EndsWith(".bin", StringComparison.OrdinalIgnoreCase)).Select(Read).ToList();
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                Fail(address, ErrorFileNotFound, "File not found: " + settings.ZipPath);
                return;
            }
            catch (InvalidDataException)
            {
                Fail(address, ErrorFileInvalid, "Not a zip file: " + settings.ZipPath);
                return;
            }

            if (parts.Count == 0)
            {
                Fail(address, ErrorFileInvalid, "No firmware in " + settings.ZipPath);
                return;
            }

            DfuServiceListenerHelper.Report(l => l.OnDfuProcessStarted(address));
            Notify(address, "Uploading firmware");

            var started = DateTime.UtcNow;
            var lastReport = started;
            long sentTotal = 0;
            for (var part = 0; part < parts.Count; part++)
            {
                var firmware = parts[part];
                for (var sent = 0; sent < firmware.Length;)
                {
                    Thread.Sleep(TimeSpan.FromMilliseconds(settings.PrepareDataObjectDelay));
                    var size = Math.Min(ObjectSize, firmware.Length - sent);
                    sent += size;
                    sentTotal += size;

                    var percent = (int)(100L * sent / firmware.Length);
                    var now = DateTime.UtcNow;
                    var speed = (float)(size / Math.Max(1, (now - lastReport).TotalMilliseconds));
                    var avgSpeed = (float)(sentTotal / Math.Max(1, (now - started).TotalMilliseconds));
                    lastReport = now;
                    var currentPart = part + 1;
                    DfuServiceListenerHelper.Report(l => l.OnProgressChanged(address, percent, speed, avgSpeed, currentPart, parts.Count));
                }
            }

            DfuServiceListenerHelper.Report(l => l.OnDfuCompleted(address));
            Notify(address, "Firmware update completed");
        }

        static byte[] Read(ZipArchiveEntry entry)
        {
            using var stream = entry.Open();
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }

        void Fail(string address, int error, string message)
        {
            DfuServiceListenerHelper.Report(l => l.OnError(address, error, ErrorTypeOther, message));
            Notify(address, "Firmware update failed: " + message);
        }

        /// <summary>
        /// The notification's intent names the device in its extras.
        /// </summary>
        void Notify(string address, string text)
        {
            using var intent = new Intent(this, NotificationTarget);
            intent.PutExtra(ExtraDeviceAddress, address);
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);
            using var builder = new NotificationCompat.Builder(this, DfuServiceInitiator.NotificationChannelId)
                .SetContentIntent(pendingIntent)
                .SetContentTitle("Firmware update")
                .SetContentText(text);
            ((NotificationManager)GetSystemService(NotificationService)).Notify(NotificationId, builder.Build());
        }
    }
}
