using TalviRa.Messages.Enumerations;

namespace TalviRa.Messages.Protocols
{
    /// <summary>
    /// The protocol block of a message header. ToBytes leaves out the version, which the header
    /// writes itself.
    /// </summary>
    public interface IProtocol
    {
        ProtocolVersion Version { get; }
        ushort Sequence { get; }

        byte[] ToBytes();
    }
}
