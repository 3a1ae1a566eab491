/*
 * Reassembles a message that arrives split across GATT notifications of up to 20 bytes, then
 * raises OnDataReceived with the whole envelope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalviRa.Abstractions;

namespace TalviRa.BluetoothSDK.Extensions
{
    public class ChunkCollector
	{
		const ushort HeaderLength = 4;
		const ushort GattChunkSize = 20;
        readonly ILogger _logger;

		readonly List<byte> _parts = new List<byte>();
        readonly BluetoothDevice _bluetoothDevice;
		ushort _messageLength;
		bool _isFirst = true;
		byte[] _lastChunk = null;

        public ChunkCollector(ILogger logger, BluetoothDevice bluetoothDevice)
        {
            _logger = logger;
            _bluetoothDevice = bluetoothDevice;
        }

        public event EventHandler<EnvelopeReceivedEventArgs> OnDataReceived;

        public bool IsComplete => _parts.Count >= _messageLength;
		byte[] Bytes => _parts.ToArray();

		public void Receive(byte[] data)
        {
			// A chunk equal to the one just received is dropped as a repeat.
			if(_lastChunk != null && _lastChunk.SequenceEqual(data))
			{
                return;
			}

			_lastChunk = data;
			Add(data);
			
			if (IsComplete)
            {
                // The bytes are copied out before Reset clears the buffer. The reset comes before
                // the event, so a handler sees an empty collector.
                var receivedData = Bytes;
                Reset();

                OnDataReceived?.Invoke(this, new EnvelopeReceivedEventArgs(_bluetoothDevice, receivedData));
			}
		}

		public void Reset()
		{
			_parts.Clear();
			_isFirst = true;
		}

		/// <summary>
		/// A first chunk shorter than 20 bytes is the whole message. Otherwise its first two bytes
		/// give the body length, and the 4-byte header is added: a length field of 36 expects 40
		/// bytes, complete after two 20-byte chunks.
		/// </summary>
		static ushort GetLength(byte[] part)
			=> (part.Length < GattChunkSize)
				? (ushort)part.Length
				: (ushort)(BitConverter.ToUInt16(part, 0) + HeaderLength);

		void Add(byte[] part)
		{
			if(_isFirst)
			{
				_messageLength = GetLength(part);
			}

			_parts.AddRange(part);
			_isFirst = false;
		}
    }
}
