/*
 * Checks both encryptors used between the app's key pair and a lock's. A box or wire message made
 * with one side's private key and the other side's public key opens with the mirrored pair. A
 * flipped bit or a third party's key makes decryption throw CryptographicException.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Sodium;
using TalviRa.Crypto;
using Xunit;

namespace TalviRa.Tests.Crypto
{
    public class CryptoTests
    {
        static readonly byte[] Message = Encoding.UTF8.GetBytes("open the door");

        [Fact]
        public void AeadBoxesOpenForTheOtherPartyOnly()
        {
            var (app, lockKeys, stranger) = (PublicKeyBox.GenerateKeyPair(), PublicKeyBox.GenerateKeyPair(), PublicKeyBox.GenerateKeyPair());
            var aead = new AeadChaCha20Poly1305IETFEncryptor();
            var ad = new byte[] { 7, 0, 0, 0 };

            var box = aead.EncryptBox(app.PrivateKey, lockKeys.PublicKey, Message, additionalData: ad);
            // The additional data is authenticated with the message, so the box must carry the
            // same bytes to open.
            box.AdditionalData = ad;
            Assert.Equal(Message, aead.DecryptBox(lockKeys.PrivateKey, app.PublicKey, box));
            // This time the lock side encrypts, so the app side's keys open it.
            var wire = aead.Encrypt(lockKeys.PrivateKey, app.PublicKey, Message);
            Assert.Equal(Message, aead.Decrypt(app.PrivateKey, lockKeys.PublicKey, wire));

            var tampered = (byte[])wire.Clone();
            // Flipping the last bit of the wire bytes must break authentication.
            tampered[^1] ^= 1;
            Assert.ThrowsAny<CryptographicException>(() => aead.Decrypt(app.PrivateKey, lockKeys.PublicKey, tampered));
            Assert.ThrowsAny<CryptographicException>(() => aead.Decrypt(stranger.PrivateKey, lockKeys.PublicKey, wire));
        }

        [Fact]
        public void PublicBoxesOpenForTheOtherPartyOnly()
        {
            var (app, lockKeys, stranger) = (PublicKeyBox.GenerateKeyPair(), PublicKeyBox.GenerateKeyPair(), PublicKeyBox.GenerateKeyPair());
            var boxer = new PublicBoxEncryptor();

            var box = boxer.EncryptBox(app.PrivateKey, lockKeys.PublicKey, Message);
            Assert.Equal(Message, boxer.DecryptBox(lockKeys.PrivateKey, app.PublicKey, box));
            var wire = boxer.Encrypt(lockKeys.PrivateKey, app.PublicKey, Message);
            Assert.Equal(Message, boxer.Decrypt(app.PrivateKey, lockKeys.PublicKey, wire));

            // Altering a single MAC byte is enough to make the box refuse to open.
            box.MAC[0] ^= 1;
            Assert.ThrowsAny<CryptographicException>(() => boxer.DecryptBox(lockKeys.PrivateKey, app.PublicKey, box));
            Assert.ThrowsAny<CryptographicException>(() => boxer.Decrypt(stranger.PrivateKey, lockKeys.PublicKey, wire));
        }
    }
}
