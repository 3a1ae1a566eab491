using System;
using System.Collections.Generic;
using System.Linq;

namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// Rebuilds one message from GATT notifications; the first chunk decides the total length and
    /// later chunks are appended until it is reached.
    /// </summary>
    class ChunkCollector
    {
        private readonly List<byte> _parts = new List<byte>();
        private const ushort HeaderLength = 4;
        private const ushort GattChunkSize = 20;
        private ushort _messageLength;
        private bool _isFirst = true;
        public bool IsComplete => _parts.Count >= _messageLength;
        // In case disconnection happens during handoff between characteristics,
        // we should prevent that the chunk is saved and handled again, on the new connection
        private byte[] _lastChunk;

        public byte[] Receive(byte[] data)
        {
            // Only an immediate repeat of the previous chunk is dropped, so a genuine message
            // whose bytes equal the last chunk is dropped as well.
            if (_lastChunk != null && _lastChunk.SequenceEqual(data))
            {
                // Duplicate message, potentially due to re-subscribe to characteristic (?) - We cannot expect it to be genuine
                return null;
            }
            _lastChunk = data;
            Add(data);
            if (!IsComplete) return null;
            try
            {
                // Reset runs after the array is built, so the caller gets a copy and the next
                // chunk starts a new message.
                return _parts.ToArray();
            }
            finally
            {
                Reset();
            }
        }

        public void Reset()
        {
            _parts.Clear();
            _isFirst = true;
        }

        /// <summary>
        /// A chunk of 20 or more bytes carries a little-endian payload length in its first two
        /// bytes, plus a 4-byte header; e.g. 0x30 0x00 gives 48 + 4 = 52 bytes in total. Shorter
        /// chunks are treated as whole messages.
        /// </summary>
        private static ushort GetLength(byte[] part) => part.Length >= GattChunkSize
            ? (ushort)(BitConverter.ToUInt16(part, 0) + HeaderLength)
            : (ushort)part.Length;

        private void Add(byte[] part)
        {
            // If the first chunk has at most one byte and is 20 or longer this would throw;
            // GetLength needs two bytes when Length >= 20.
            if (_isFirst) _messageLength = GetLength(part);
            _parts.AddRange(part);
            _isFirst = false;
        }
    }
}
