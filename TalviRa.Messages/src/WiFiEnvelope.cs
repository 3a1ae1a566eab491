/*
 * Reads the fixed header of a decrypted WiFi request body and keeps the inner envelope that
 * follows it; Parse is the only way to build one.
 */
using System;
using System.Linq;

namespace TalviRa.Messages
{
    public class WiFiEnvelope
    {
        private WiFiEnvelope(uint firmwareVersion, byte[] nordicSerial, byte[] lockPublicKey, ushort payloadLength, ushort transmissionNumber, ushort messageLength, byte[] innerEnvelope)
        {
            FirmwareVersion = firmwareVersion;
            NordicSerial = nordicSerial;
            LockPublicKey = lockPublicKey;
            PayloadLength = payloadLength;
            TransmissionNumber = transmissionNumber;
            MessageLength = messageLength;
            InnerEnvelope = innerEnvelope;
        }

        public uint      FirmwareVersion   { get; }
        public byte[] NordicSerial     { get; }
        public byte[]    LockPublicKey     { get; }
        public ushort    PayloadLength     { get; }
        public ushort    TransmissionNumber{ get; }
        public ushort    MessageLength     { get; }

        public byte[] InnerEnvelope     { get; }
        
        /// <summary>
        /// Layout: firmware version at 0-3, serial at 4-11, lock public key at 12-43, payload
        /// length at 44-45, transmission number at 46-47, then the inner envelope from 48.
        /// </summary>
        public static WiFiEnvelope Parse(byte[] decryptedRequestBody)
        {
            // The inner envelope starts at 48, where this length is read. It takes messageLength +
            // 4 bytes to cover its 4-byte header, the same length-then-KeyID layout
            // Envelope.ToBytes writes; e.g. 10 gives bytes 48-61. Skip/Take return fewer bytes
            // without error if the body is short.
            ushort messageLength = BitConverter.ToUInt16(decryptedRequestBody, 48);

            return new WiFiEnvelope(
                firmwareVersion:BitConverter.ToUInt32(decryptedRequestBody, 0),
                nordicSerial:    decryptedRequestBody.Skip(4).Take(8).ToArray(),
                lockPublicKey:   decryptedRequestBody.Skip(12).Take(Encryptor.KeyLength).ToArray(),
                payloadLength:   BitConverter.ToUInt16(decryptedRequestBody, 44),
                transmissionNumber:   BitConverter.ToUInt16(decryptedRequestBody, 46),
                messageLength: messageLength,
                innerEnvelope:    decryptedRequestBody.Skip(48).Take(messageLength+4).ToArray()
                                 );
        }
    }
}
