using System;
using System.Collections.Generic;
using System.IO;

namespace TalviRa.App.Models
{
    /// <summary>
    /// One phone contact. PhotoStream opens a fresh stream on each call; null means no photo.
    /// </summary>
    public class Contact
    {
        public Contact(string name, IEnumerable<string> emails, IEnumerable<string> phoneNumbers)
        {
            Name = name;
            Emails = emails;
            PhoneNumbers = phoneNumbers;
        }

        public string Name { get; }
        public IEnumerable<string> Emails { get; }
        public IEnumerable<string> PhoneNumbers { get; }
        public Func<Stream?>? PhotoStream { get; set; }
    }
}
