/*
 * Declares a relay that forwards bytes from a lock, keyed by manufacturer id, returning a bool
 * result asynchronously.
 */
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK
{
    public interface IMessageRelay
    {
        Task<bool> RelayMessageFromLock(string manufacturerId, byte[] data);
    }
}
