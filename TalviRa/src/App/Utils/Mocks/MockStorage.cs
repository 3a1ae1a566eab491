/*
 * Keeps string values for IStorage in an in-memory dictionary and finishes every async method
 * synchronously; the StorageKey overloads use the key's ToString name, so they share entries with
 * the string overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalviRa.Abstractions;
using TalviRa.App.Abstractions;

namespace TalviRa.App.Utils.Mocks
{
    public class MockStorage : IStorage
    {
        private readonly Dictionary<string, string> storage = new Dictionary<string, string>();

        public Task<string> Get(string key)
        {
            // A missing key yields a null result rather than an exception.
            return Task.FromResult(storage.TryGetValue(key, out var value)
                ? value
                : null);
        }

        public bool Remove(string key) => storage.Remove(key);

        public Task RemoveAll()
        {
            storage.Clear();
            return Task.CompletedTask;
        }

        public Task RemoveAll(IEnumerable<StorageKey> keysToKeep)
        {
            // A null keysToKeep counts as empty, so every entry is removed.
            var keep = new HashSet<string>((keysToKeep ?? Enumerable.Empty<StorageKey>()).Select(k => k.ToString()));
            // ToList copies the keys to remove first, because removing from a Dictionary while
            // enumerating its Keys throws.
            foreach (var key in storage.Keys.Where(k => !keep.Contains(k)).ToList())
            {
                storage.Remove(key);
            }
            return Task.CompletedTask;
        }

        public Task Store(string key, string value)
        {
            storage[key] = value;
            return Task.FromResult(true);    
        }

        public Task Store(StorageKey key, string value)
            => Store(key.ToString(), value);

        public async Task<string> Get(StorageKey key)
            => await Get(key.ToString());

        public bool Remove(StorageKey key)
            => Remove(key.ToString());
    }
}
