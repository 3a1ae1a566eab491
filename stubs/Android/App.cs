// Stand-in for Mono.Android's Android.App: Application, Activity, Service, the manifest attributes, notifications and PendingIntent.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
    }

    /// <summary>
    /// The process' application object. The host creates it first and calls OnCreate; until then
    /// Context is a plain context.
    /// </summary>
    public class Application : ContextWrapper
    {
        static Context _context;

        public Application()
        {
            _context = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : this()
        {
        }

        /// <summary>
        /// Before any Application is constructed, this stub returns a new plain ContextWrapper,
        /// whereas in Xamarin.Android this property gives the process' application context.
        /// </summary>
        public static Context Context => _context ??= new ContextWrapper();

        public virtual void OnCreate()
        {
        }
    }

    /// <summary>
    /// A screen. The host creates it and calls PerformCreate (Android's own entry into OnCreate).
    /// </summary>
    public class Activity : ContextWrapper
    {
        static readonly List<Activity> Running = new List<Activity>();

        public Intent Intent { get; set; } = new Intent();

        public Window Window { get; } = new Window();

        public bool IsFinishing { get; private set; }

        /// <summary>
        /// True for the oldest activity that has been created and not finished.
        /// </summary>
        public bool IsTaskRoot
        {
            // Answered from this stub's own static list, filled only through PerformCreate, rather
            // than asked of the system as in Android.
            get
            {
                lock (Running)
                    return Running.FirstOrDefault() == this;
            }
        }

        public void PerformCreate(Bundle savedInstanceState)
        {
            lock (Running)
                Running.Add(this);
            OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Empty here. Android's onCreate does its own setup and throws SuperNotCalledException
        /// when an override skips the base call, which this stub never does.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            lock (Running)
                Running.Remove(this);
            // Unlike Android, this stub removes the activity from its list at once and prints a
            // line to the console.
            Console.WriteLine($"[Android] {GetType().Name} finished");
        }

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }
    }

    /// <summary>
    /// A background component; the host creates it and calls OnCreate.
    /// </summary>
    public class Service : ContextWrapper
    {
        public virtual void OnCreate()
        {
        }
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        UpdateCurrent = 0x08000000
    }

    /// <summary>
    /// An intent handed to another component to start later, on its sender's behalf.
    /// </summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            Context = context;
            RequestCode = requestCode;
            Intent = intent;
            Flags = flags;
        }

        public Context Context { get; }
        public int RequestCode { get; }
        public Intent Intent { get; }
        public PendingIntentFlags Flags { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent(context, requestCode, intent, flags);
    }

    /// <summary>
    /// A built notification; NotificationCompat.Builder fills it, the title and text go in Extras.
    /// </summary>
    public class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";

        public string ChannelId { get; set; }
        public Bundle Extras { get; set; } = new Bundle();
        public PendingIntent ContentIntent { get; set; }
        public int Icon { get; set; }
        public Graphics.Bitmap LargeIcon { get; set; }
        public int Defaults { get; set; }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
        {
            Id = id;
            Name = name?.ToString();
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public sealed class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(int id, Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }
        public Notification Notification { get; }
    }

    /// <summary>
    /// The notification shade: keeps the channels and the posted notifications, and prints each one
    /// as it is posted.
    /// </summary>
    public class NotificationManager : Java.Lang.Object
    {
        readonly List<NotificationChannel> _channels = new List<NotificationChannel>();
        readonly Dictionary<int, StatusBarNotification> _posted = new Dictionary<int, StatusBarNotification>();

        public IList<NotificationChannel> NotificationChannels
        {
            get
            {
                lock (_channels)
                    return _channels.ToList();
            }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_channels)
            {
                _channels.RemoveAll(c => c.Id == channel.Id);
                _channels.Add(channel);
            }
        }

        /// <summary>
        /// This stub only stores the notification under its id and prints its channel, title and
        /// text. It does not check that the channel exists, and it shows nothing to a user as
        /// Android does.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            lock (_posted)
                _posted[id] = new StatusBarNotification(id, notification);
            Console.WriteLine($"[Android] notification #{id} ({notification.ChannelId}): "
                + $"{notification.Extras?.GetString(Notification.ExtraTitle)} - {notification.Extras?.GetString(Notification.ExtraText)}");
        }

        public StatusBarNotification[] GetActiveNotifications()
        {
            lock (_posted)
                return _posted.Values.ToArray();
        }
    }
}
