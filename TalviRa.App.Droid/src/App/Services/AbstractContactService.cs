using System.Collections.Generic;
using Prism.Services;
using TalviRa.App.Abstractions;
using TalviRa.App.Models;
using Xamarin.Essentials;

namespace TalviRa.App.Services
{
    /// <summary>
    /// Base of the platform contact sources: they read contacts only while the app may read them.
    /// </summary>
    public abstract class AbstractContactService : IContactService
    {
        protected AbstractContactService(ILogger logger, IPageDialogService pageDialogService)
        {
            Logger = logger;
        }

        protected ILogger Logger { get; }

        /// <summary>
        /// Whether the user has granted the contacts-read permission.
        /// </summary>
        protected bool HasAccess
            => Permissions.CheckStatusAsync<Permissions.ContactsRead>().GetAwaiter().GetResult() == PermissionStatus.Granted;

        public abstract IEnumerable<Contact> GetContacts();
    }
}
