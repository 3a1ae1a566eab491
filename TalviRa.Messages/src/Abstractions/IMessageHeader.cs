/*
 * Header that names a message's type and protocol and can serialize itself on its own.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages.Abstractions
{
    public interface IMessageHeader
    {
        MessageType MessageType { get; }
        IProtocol Protocol { get; }

        byte[] ToBytes();
    }
}
