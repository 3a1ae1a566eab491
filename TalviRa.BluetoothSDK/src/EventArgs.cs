/*
 * Event argument types passed between the device, the chunk collector and the command executor.
 * Most only carry their constructor values, while EnvelopeReceivedEventArgs decodes the received
 * envelope.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using System;

namespace TalviRa.BluetoothSDK
{
    public class BluetoothCommandEventArgs : EventArgs
    {
        public BluetoothCommandEventArgs(IBluetoothCommand command, IBluetoothDevice device)
        {
            Command = command;
            Device = device;
        }

        public IBluetoothCommand Command { get; }
        public IBluetoothDevice Device { get; }
    }


    public class BluetoothDeviceEventArgs : EventArgs
    {
        public BluetoothDeviceEventArgs(IBluetoothDevice device)
        {
            Device = device;
        }

        public IBluetoothDevice Device { get; }
    }


    public class CommandEnqueuedEventArgs : EventArgs
    {
        public CommandEnqueuedEventArgs(IBluetoothDevice device)
        {
            Device = device;
        }

        public IBluetoothDevice Device { get; }
    }
    
    public class DataReceivedEventArgs : EventArgs
    {
        public DataReceivedEventArgs(byte[] data)
        {
            Data = data;
        }
        
        public byte[] Data { get; }
    }

    public class EnvelopeReceivedEventArgs : EventArgs
    {
        public EnvelopeReceivedEventArgs(BluetoothDevice device, byte[] data)
        {
            Device = device;
            Data = data;
            // Decoding happens once, here. Receiver is the unsigned 16-bit value at bytes 2 and 3
            // in the machine's byte order, so data needs at least four bytes or BitConverter
            // throws. ParseMessage also runs here, not on each read of Parsed.
            Receiver = (KeyID)BitConverter.ToUInt16(data, 2);
            Parsed = device.ParseMessage(data);
        }

        public IBluetoothDevice Device { get; }
        public byte[] Data { get; }
        public KeyID Receiver { get; }
		/// <summary>
		/// Built on each read from offset 4 onward, past the four header bytes that ChunkCollector
		/// counts into a message's length.
		/// </summary>
		public byte[] Message => Data.SubArray(4);
		public Messages.Abstractions.IMessage Parsed { get; }
	}
    
    /// <summary>
    /// Failures reported with this type take the non-exception path in Command_OnFailure, which
    /// removes only the failed command.
    /// </summary>
    public class GenericBluetoothCommandFailedEventArgs : IBluetoothCommandFailedEventArgs
    {
        public GenericBluetoothCommandFailedEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

	public class WiFiEventArgs : EventArgs
	{
		public WiFiEventArgs(string ssid, int rssi)
		{
			SSID = ssid;
			RSSI = rssi;
		}

		public string SSID { get; }
		public int RSSI { get; }
	}
}
