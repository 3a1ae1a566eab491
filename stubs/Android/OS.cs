// Stand-in for Mono.Android's Android.OS (Bundle, Build) and Android.Util (SparseArray).
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    /// <summary>
    /// A map of string keys to values.
    /// </summary>
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            PutAll(other);
        }

        public void PutString(string key, string value)
        {
            lock (_values)
                _values[key] = value;
        }

        public string GetString(string key)
        {
            lock (_values)
                return _values.TryGetValue(key, out var value) ? value as string : null;
        }

        public void PutAll(Bundle other)
        {
            List<KeyValuePair<string, object>> values;
            lock (other._values)
                values = other._values.ToList();
            lock (_values)
                foreach (var pair in values)
                    _values[pair.Key] = pair.Value;
        }
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Tiramisu = 33
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The API level of this device; the host may set it to stand for an older phone.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;
        }
    }
}

namespace Android.Util
{
    /// <summary>
    /// Values keyed by int, kept in key order.
    /// </summary>
    public class SparseArray : Java.Lang.Object
    {
        readonly SortedList<int, object> _values = new SortedList<int, object>();

        public int KeyAt(int index) => _values.Keys[index];

        public int Size() => _values.Count;

        public object Get(int key) => _values.TryGetValue(key, out var value) ? value : null;

        public void Put(int key, object value) => _values[key] = value;
    }
}
