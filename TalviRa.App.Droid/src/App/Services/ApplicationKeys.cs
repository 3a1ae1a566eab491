using System;
using System.Threading.Tasks;
using Sodium;
using TalviRa.App.Abstractions;

namespace TalviRa.App.Services
{
    /// <summary>
    /// The app's own Curve25519 key pair, held in memory; locks learn its public key during setup.
    /// </summary>
    public class ApplicationKeys : IApplicationKeys
    {
        public KeyPair KeyPair { get; private set; }

        public string Base64PublicKey => KeyPair == null ? null : Convert.ToBase64String(KeyPair.PublicKey);

        public Task GenerateKeys()
        {
            KeyPair = PublicKeyBox.GenerateKeyPair();
            return Task.CompletedTask;
        }

        public void ClearKeys()
        {
            KeyPair = null;
        }
    }
}
