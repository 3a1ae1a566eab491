using System.Collections.Generic;
using TalviRa.App.Models;

namespace TalviRa.App.Abstractions
{
    /// <summary>
    /// Reads the phone's contacts; yields none without access.
    /// </summary>
    public interface IContactService
    {
        IEnumerable<Contact> GetContacts();
    }
}
