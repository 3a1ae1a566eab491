// Stand-in for Mono.Android's Android.Content (Context, Intent, BroadcastReceiver, ContentResolver), Android.Content.PM and Android.Content.Res.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Android.App;
using Android.Content.Res;
using Android.Database;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// What every component reaches the system through. All contexts of the process share one
    /// content resolver, one resources table and one notification manager.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        static readonly ContentResolver SharedResolver = new ContentResolver();
        static readonly Resources SharedResources = new Resources();
        static readonly NotificationManager SharedNotificationManager = new NotificationManager();
        static readonly HashSet<string> GrantedPermissions = new HashSet<string>();

        /// <summary>
        /// Every intent an activity was started with, oldest first.
        /// </summary>
        public static ConcurrentQueue<Intent> StartedActivities { get; } = new ConcurrentQueue<Intent>();

        public virtual ContentResolver ContentResolver => SharedResolver;

        public virtual Context ApplicationContext => Application.Context;

        public virtual Resources Resources => SharedResources;

        /// <summary>
        /// Only the notification service is known to this stub, and any other name gives null.
        /// Android returns a system service object for each documented service name.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
            => name == NotificationService ? SharedNotificationManager : null;

        /// <summary>
        /// The user (or adb) grants the app a runtime permission; none is granted at install.
        /// </summary>
        public static void GrantPermission(string permission, bool granted = true)
        {
            lock (GrantedPermissions)
                if (granted)
                    GrantedPermissions.Add(permission);
                else
                    GrantedPermissions.Remove(permission);
        }

        /// <summary>
        /// Only permissions passed to GrantPermission count as granted here. On Android, normal
        /// install-time permissions declared in the manifest are granted without any runtime grant.
        /// </summary>
        public PM.Permission CheckSelfPermission(string permission)
        {
            lock (GrantedPermissions)
                return GrantedPermissions.Contains(permission) ? PM.Permission.Granted : PM.Permission.Denied;
        }

        /// <summary>
        /// The intent is recorded and logged, and no activity is started. Android would throw
        /// ActivityNotFoundException when nothing handles the intent, and would reject a start from
        /// a non-activity context that lacks the NewTask flag.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            StartedActivities.Enqueue(intent);
            Console.WriteLine($"[Android] start activity {intent}");
        }
    }

    public class ContextWrapper : Context
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        NoHistory = 0x40000000
    }

    /// <summary>
    /// A message naming an action or a component to start, with data and extras.
    /// </summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        Bundle _extras;

        public Intent()
        {
        }

        public Intent(string action, Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type) : this(packageContext, Java.Lang.Class.FromType(type))
        {
        }

        public Intent(Context packageContext, Java.Lang.Class type)
        {
            Component = type;
        }

        public string Action { get; set; }

        /// <summary>
        /// The class of the component to start; null for an intent that names only an action.
        /// </summary>
        public Java.Lang.Class Component { get; }

        public Net.Uri Data { get; private set; }

        public string DataString => Data?.ToString();

        public ActivityFlags Flags { get; private set; }

        /// <summary>
        /// A copy of the extras, or null when there are none.
        /// </summary>
        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        public Intent SetData(Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            (_extras ??= new Bundle()).PutString(name, value);
            return this;
        }

        public Intent PutExtras(Bundle extras)
        {
            (_extras ??= new Bundle()).PutAll(extras ?? throw new ArgumentNullException(nameof(extras)));
            return this;
        }

        public string GetStringExtra(string name) => _extras?.GetString(name);

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public override string ToString()
            => "Intent {" + string.Join(" ", new[]
            {
                Action == null ? null : "act=" + Action,
                Data == null ? null : "dat=" + Data,
                Component == null ? null : "cmp=" + Component.Name,
                Flags == 0 ? null : "flg=" + Flags,
                _extras == null ? null : "(has extras)"
            }.Where(s => s != null)) + "}";
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public sealed class ContentValues : Java.Lang.Object
    {
        internal Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public void Put(string key, string value) => Values[key] = value;
    }

    /// <summary>
    /// The content providers of the device, as in-memory tables keyed by content URI. A query
    /// understands a selection of "column = ?" terms joined by AND, and a "column ASC|DESC" order.
    /// Files are read from file:// URIs.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal const string SecureSettingsUri = "content://settings/secure";

        readonly Dictionary<string, List<Dictionary<string, string>>> _tables = new Dictionary<string, List<Dictionary<string, string>>>();

        internal ContentResolver()
        {
            // The device's own id: 64 bits, stable for this machine.
            var id = SHA256.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName));
            var values = new ContentValues();
            values.Put("name", Provider.Settings.Secure.AndroidId);
            values.Put("value", Convert.ToHexString(id, 0, 8).ToLowerInvariant());
            Insert(Net.Uri.Parse(SecureSettingsUri), values);
            LoadContacts(Path.Combine(AppContext.BaseDirectory, "contacts.json"));
        }

        /// <summary>
        /// The phone's address book, from a plain file beside the program: an array of
        /// { name, phones, emails, photo }, where photo names an image file beside it.
        /// </summary>
        void LoadContacts(string path)
        {
            if (!File.Exists(path))
                return;

            using var json = JsonDocument.Parse(File.ReadAllText(path));
            var id = 0;
            foreach (var entry in json.RootElement.EnumerateArray())
            {
                var contactId = (++id).ToString();
                var contact = new ContentValues();
                contact.Put("_id", contactId);
                contact.Put("display_name", entry.GetProperty("name").GetString());
                if (entry.TryGetProperty("photo", out var photo))
                    contact.Put("photo_thumb_uri", new System.Uri(Path.Combine(Path.GetDirectoryName(path), photo.GetString())).AbsoluteUri);
                Insert(Provider.ContactsContract.Contacts.ContentUri, contact);

                foreach (var (kind, uri) in new[] { ("phones", Provider.ContactsContract.CommonDataKinds.Phone.ContentUri), ("emails", Provider.ContactsContract.CommonDataKinds.Email.ContentUri) })
                    foreach (var value in entry.GetProperty(kind).EnumerateArray())
                    {
                        var row = new ContentValues();
                        row.Put("contact_id", contactId);
                        row.Put("data1", value.GetString());
                        Insert(uri, row);
                    }
            }
        }

        public Net.Uri Insert(Net.Uri uri, ContentValues values)
        {
            lock (_tables)
            {
                if (!_tables.TryGetValue(uri.ToString(), out var rows))
                    _tables[uri.ToString()] = rows = new List<Dictionary<string, string>>();

                var row = new Dictionary<string, string>(values.Values);
                if (!row.ContainsKey("_id"))
                    row["_id"] = (rows.Count + 1).ToString();
                rows.Add(row);
                return Net.Uri.Parse(uri + "/" + row["_id"]);
            }
        }

        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            List<Dictionary<string, string>> rows;
            lock (_tables)
                rows = _tables.TryGetValue(uri.ToString(), out var table) ? table.Select(r => new Dictionary<string, string>(r)).ToList() : new List<Dictionary<string, string>>();

            IEnumerable<Dictionary<string, string>> result = rows;
            if (!string.IsNullOrWhiteSpace(selection))
            {
                var terms = selection.Split(new[] { " AND " }, StringSplitOptions.None);
                for (var i = 0; i < terms.Length; i++)
                {
                    // The operator is never read, so each term is matched as equality against the
                    // argument at the same index. SQLite on Android would evaluate the full
                    // selection expression.
                    var column = terms[i].Split('=')[0].Trim();
                    var value = selectionArgs[i];
                    result = result.Where(r => r.TryGetValue(column, out var v) && v == value);
                }
            }

            if (!string.IsNullOrWhiteSpace(sortOrder))
            {
                var parts = sortOrder.Trim().Split(' ');
                // Values are compared as strings with the current culture. SQLite on Android sorts
                // by storage type and BINARY collation, so numbers there order numerically.
                string Key(Dictionary<string, string> r) => r.TryGetValue(parts[0], out var v) ? v : null;
                result = parts.Length > 1 && parts[1].Equals("DESC", StringComparison.OrdinalIgnoreCase)
                    ? result.OrderByDescending(Key, StringComparer.CurrentCulture)
                    : result.OrderBy(Key, StringComparer.CurrentCulture);
            }

            var columns = projection ?? rows.SelectMany(r => r.Keys).Distinct().ToArray();
            var cursor = new MatrixCursor(columns);
            foreach (var row in result)
                cursor.AddRow(columns.Select(c => row.TryGetValue(c, out var v) ? v : null).ToArray());
            return cursor;
        }

        public Stream OpenInputStream(Net.Uri uri)
        {
            if (uri.Scheme != "file")
                throw new FileNotFoundException("No content provider: " + uri);
            return File.OpenRead(new System.Uri(uri.ToString()).LocalPath);
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        UiMode = 0x200,
        ScreenSize = 0x400
    }

    public enum LaunchMode
    {
        SingleTask = 2
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
    }

    public class Resources : Java.Lang.Object
    {
    }
}
