/*
 * Reads the phone's contacts from Android's contacts provider for the shared contact service.
 * GetContacts queries contact ids, names and thumbnail URIs sorted by name. For each row it builds
 * a Contact with its e-mails and phone numbers, fetched by two further queries on the contact id.
 * The photo is exposed as a function that opens the thumbnail stream on demand. Each cursor is
 * closed when its read ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.Provider;
using TalviRa.App.Models;
using TalviRa.App.Services;
using TalviRa.App.Utils;
using Contact = TalviRa.App.Models.Contact;

namespace TalviRa.App.Droid.Services
{
    public class ContactService : AbstractContactService
    {
        private readonly string[] projection = {"_id", "display_name", "photo_thumb_uri"};

        public ContactService(ILogger logger, Prism.Services.IPageDialogService pageDialogService) : base(logger, pageDialogService)
        {
        }

        /// <summary>
        /// As an iterator, nothing is queried until enumeration, and without access the sequence is
        /// empty. The contacts cursor stays open while the caller enumerates and is closed when
        /// enumeration ends or the enumerator is disposed.
        /// </summary>
        public override IEnumerable<Contact> GetContacts()
        {
            if (!HasAccess)
            {
                yield break;
            }

            var uri = ContactsContract.Contacts.ContentUri;
            var context = Application.Context;

            using var cursor = context?.ApplicationContext?.ContentResolver?.Query(uri, projection, null, null,
                "display_name ASC");
            try
            {
                if (cursor?.Count > 0 && context != null)
                {
                    while (cursor.MoveToNext())
                    {
                        // Each contact row runs two more provider queries, one for e-mails and one
                        // for phone numbers.
                        yield return CreateContact(cursor, context);
                    }
                }
            }
            finally
            {
                cursor?.Close();
            }
        }


        private static Contact CreateContact(ICursor cursor, Context context)
        {
            // A missing id or name becomes an empty string rather than null.
            var id = GetString(cursor, "_id");
            return new Contact(GetString(cursor, "display_name") ?? string.Empty,
                GetEmails(context, id ?? string.Empty), GetPhoneNumbers(context, id ?? string.Empty))
            {
                PhotoStream = GetPhotoStream(cursor)
            };
        }

        private static IEnumerable<string> GetPhoneNumbers(Context context, string contactId)
        {
            const string key = "data1";
            using var cursor = context?.ApplicationContext?.ContentResolver?.Query(
                ContactsContract.CommonDataKinds.Phone.ContentUri, null, "contact_id = ?",
                new[] {contactId}, null);

            try
            {
                // ToList reads the cursor before finally closes it; a deferred sequence would be
                // read after closing. Whitespace is removed before Distinct, so "040 123" and
                // "040123" end up as one number.
                return ReadCursorItems(cursor, key)?
                    .Where(x => x != null)
                    .Cast<string>()
                    .Select(x => x.RemoveWhitespace())
                    .Distinct()
                    .ToList() ?? new List<string>();
            }
            finally
            {
                cursor?.Close();
            }
        }

        private static IEnumerable<string> GetEmails(Context context, string contactId)
        {
            const string key = "data1";
            using var cursor = context?.ApplicationContext?.ContentResolver?.Query(
                ContactsContract.CommonDataKinds.Email.ContentUri, null, "contact_id = ?",
                new[] {contactId}, null);

            try
            {
                // E-mails are kept as stored, with no whitespace removal and no duplicate check.
                return ReadCursorItems(cursor, key)?
                    .Where(x => x != null)
                    .Cast<string>()
                    .ToList() ?? new List<string>();
            }
            finally
            {
                cursor?.Close();
            }
        }

        private static IEnumerable<string?> ReadCursorItems(ICursor? cursor, string key)
        {
            // A null cursor yields nothing; each step advances the shared cursor, so the sequence
            // can be read only once.
            while (cursor?.MoveToNext() ?? false)
            {
                yield return GetString(cursor, key);
            }
        }

        private static string? GetString(ICursor? cursor, string key)
        {
            return cursor?.GetString(cursor.GetColumnIndex(key));
        }

        private static Func<Stream?>? GetPhotoStream(ICursor cursor)
        {
            var uri = GetString(cursor, "photo_thumb_uri");

            // Each call of the returned function opens a new stream, which the caller must
            // dispose. With no thumbnail URI, null is returned instead of a function.
            return string.IsNullOrEmpty(uri)
                ? null
                : (() => { return Application.Context?.ContentResolver?.OpenInputStream(Android.Net.Uri.Parse(uri)); });
        }
    }
}
