/*
 * Holds the parts of one sealed message and converts them to and from tuples and a flat byte
 * array. The three-part conversions and Deconstruct leave out AdditionalData, and Serialize never
 * writes it, so it has to travel separately.
 */
using System.Linq;

namespace TalviRa.Crypto
{

    /// <summary>
    /// As a struct, a copied box still points to the same arrays, so changing bytes through one
    /// copy shows in the other.
    /// </summary>
    public struct CryptoBox
    {
        public byte[] Cipher { get; set; }
        public byte[] MAC { get; set; }
        public byte[] Nonce { get; set; }

        public byte[] AdditionalData { get; set; }

        public CryptoBox(byte[] cipher, byte[] mac, byte[] nonce, byte[] additionalData = null)
        {
            Cipher = cipher;
            MAC = mac;
            Nonce = nonce;
            AdditionalData = additionalData;
        }

        public static implicit operator (byte[] cipher, byte[] mac, byte[] nonce)(CryptoBox box) => (box.Cipher, box.MAC, box.Nonce);
        public static implicit operator (byte[] cipher, byte[] mac, byte[] nonce, byte[] additionalData)(CryptoBox box) => (box.Cipher, box.MAC, box.Nonce, box.AdditionalData);
        public static implicit operator CryptoBox((byte[] cipher, byte[] mac, byte[] nonce) value) => new CryptoBox(value.cipher, value.mac, value.nonce);
        public static implicit operator CryptoBox((byte[] cipher, byte[] mac, byte[] nonce, byte[] additionalData) value) => new CryptoBox(value.cipher, value.mac, value.nonce, value.additionalData);

        public void Deconstruct(out byte[] cipher, out byte[] mac, out byte[] nonce)
        {
            cipher = Cipher;
            mac = MAC;
            nonce = Nonce;
        }
        public void Deconstruct(out byte[] cipher, out byte[] mac, out byte[] nonce, out byte[] additionalData)
        {
            cipher = Cipher;
            mac = MAC;
            nonce = Nonce;
            additionalData = AdditionalData;
        }
        /// <summary>
        /// The layout is nonce, cipher, MAC, for example 12 + 5 + 16 = 33 bytes from the ChaCha20
        /// encryptor. Concat throws if any of the three parts is null.
        /// </summary>
        public byte[] Serialize() => Nonce.Concat(Cipher).Concat(MAC).ToArray();
    }
}
