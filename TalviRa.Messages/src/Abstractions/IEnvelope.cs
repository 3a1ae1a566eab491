/*
 * Message wrapper tagged with a KeyID that serializes to plain bytes, or to encrypted bytes using
 * the given keys.
 */
using TalviRa.Messages.Enumerations;

namespace TalviRa.Messages.Abstractions
{
    public interface IEnvelope
    {
        KeyID KeyID { get; }

        byte[] ToBytes();
        byte[] ToEncryptedBytes(IEncryptor encryptor, byte[] senderPrivateKey, byte[] receiverPublicKey);
    }
}
