using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalviRa.App.Abstractions
{
    /// <summary>
    /// Key/value store for app settings; a typed key stands for its name.
    /// </summary>
    public interface IStorage
    {
        Task<string> Get(string key);

        Task<string> Get(StorageKey key);

        Task Store(string key, string value);

        Task Store(StorageKey key, string value);

        bool Remove(string key);

        bool Remove(StorageKey key);

        Task RemoveAll();

        Task RemoveAll(IEnumerable<StorageKey> keysToKeep);
    }
}
