/*
 * Moves encrypted data between the protobuf Envelope and a CryptoBox. ToEnvelope needs the key id
 * passed in and always marks the envelope as encrypted.
 */
using TalviRa.Crypto;
using Google.Protobuf;

namespace TalviRa.Protocol;

internal static class EnvelopeExtensions
{
    /// <summary>
    /// The key id becomes four bytes in machine byte order. The envelope's IsEncrypted and
    /// CryptoAlgorithm fields are not checked here.
    /// </summary>
    public static CryptoBox ToCryptoBox(this Envelope envelope) => new(envelope.Telegram.ToByteArray(),
        envelope.Mac.ToByteArray(), envelope.Nonce.ToByteArray(), System.BitConverter.GetBytes(envelope.PublicKeyId));

    public static Envelope ToEnvelope(this CryptoBox box, uint publicKeyId) => new()
    {
        PublicKeyId = publicKeyId,
        IsEncrypted = true,
        Nonce = ByteString.CopyFrom(box.Nonce),
        Mac = ByteString.CopyFrom(box.MAC),
        Telegram = ByteString.CopyFrom(box.Cipher),
        CryptoAlgorithm = Envelope.Types.EncryptionAlgorithm.Curve25519ChaCha20Poly1305Ietf
    };
}
