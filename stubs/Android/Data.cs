// Stand-in for Mono.Android's Android.Net.Uri, Android.Database (ICursor, MatrixCursor) and Android.Provider (Settings.Secure, ContactsContract).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _value;

        Uri(string value)
        {
            _value = value;
        }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        /// <summary>
        /// The part before the first ':', or null when there is none.
        /// </summary>
        public string Scheme => _value.IndexOf(':') is var i && i > 0 ? _value.Substring(0, i) : null;

        public override string ToString() => _value;
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }

    /// <summary>
    /// A cursor over rows held in memory.
    /// </summary>
    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<string[]> _rows = new List<string[]>();
        int _position = -1;

        public MatrixCursor(string[] columnNames)
        {
            _columns = columnNames;
        }

        public int Count => _rows.Count;

        public bool IsClosed { get; private set; }

        /// <summary>
        /// Rows are stored as given, with no check of their length. Android's MatrixCursor throws
        /// IllegalArgumentException when the number of values differs from the number of columns.
        /// </summary>
        public void AddRow(string[] values) => _rows.Add(values);

        public bool MoveToNext()
        {
            if (IsClosed)
                throw new InvalidOperationException("The cursor is closed");
            if (_position >= _rows.Count)
                return false;
            _position++;
            return _position < _rows.Count;
        }

        public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

        public string GetString(int columnIndex)
        {
            if (IsClosed)
                throw new InvalidOperationException("The cursor is closed");
            // Reading before the first MoveToNext, or after the last row, fails here with .NET's
            // ArgumentOutOfRangeException, where Android throws CursorIndexOutOfBoundsException.
            return _rows[_position][columnIndex];
        }

        public void Close() => IsClosed = true;

        protected override void Dispose(bool disposing)
        {
            Close();
            base.Dispose(disposing);
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name)
            {
                using var cursor = resolver.Query(Net.Uri.Parse(ContentResolver.SecureSettingsUri), new[] { "value" }, "name = ?", new[] { name }, null);
                return cursor.MoveToNext() ? cursor.GetString(0) : null;
            }
        }
    }

    public static class ContactsContract
    {
        public static class Contacts
        {
            public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://com.android.contacts/contacts");
        }

        public static class CommonDataKinds
        {
            public static class Phone
            {
                public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://com.android.contacts/data/phones");
            }

            public static class Email
            {
                public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://com.android.contacts/data/emails");
            }
        }
    }
}
