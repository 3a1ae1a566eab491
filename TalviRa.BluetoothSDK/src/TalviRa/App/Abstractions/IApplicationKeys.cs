/*
 * Holds the app's Sodium key pair and its Base64 public key, which can be generated and cleared.
 */
using System.Threading.Tasks;
using Sodium;

namespace TalviRa.App.Abstractions
{
    public interface IApplicationKeys
    {
        KeyPair KeyPair { get; }
        string Base64PublicKey { get; }
        
        Task GenerateKeys();
        void ClearKeys();
    }
}
