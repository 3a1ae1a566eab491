/*
 * Holds the state for one device session: key id, challenge, timestamp and clock drift, a 16-bit
 * message sequence counter, and the app's private key read from the application keys.
 */
using System;
using TalviRa.App.Abstractions;
using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK
{
    public class BluetoothSession : IBluetoothSession
    {
        private readonly IApplicationKeys _applicationKeys;
        
        /// <summary>
        /// Zero until assigned; an Uno challenge is its upper six bytes.
        /// </summary>
        public ulong Challenge { get; set; }

        public BluetoothSession(IApplicationKeys applicationKeys)
        {
            _applicationKeys = applicationKeys;
        }

        public uint KeyId { get; set; }
        public ushort Sequence { get; set; }

        public ushort NextSequenceNumber
        {
            get
            {
                // Increments and stores before returning, so from 0 the first value is 1; from
                // 65535 the int 65536 casts back to 0.
                var sequence = (ushort)(Sequence + 1);
                Sequence = sequence;
                return sequence;
            }
        }

        public DateTime Timestamp { get; set; }
        public TimeSpan TimeDrift { get; set; }

        public byte[] AppPrivateKey => _applicationKeys.KeyPair.PrivateKey;
    }
}
