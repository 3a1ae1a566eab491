using System.Collections.Generic;

namespace TalviRa.App.Abstractions
{
    /// <summary>
    /// Handles the data of a push message.
    /// </summary>
    public interface IPushMessageService
    {
        void Handle(IDictionary<string, string> data);
    }
}
