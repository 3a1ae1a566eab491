/*
 * A message exposes its header and serializes itself to bytes.
 */
namespace TalviRa.Messages.Abstractions
{
    public interface IMessage
    {
        IMessageHeader Header { get; }

        byte[] ToBytes();
    }
}
