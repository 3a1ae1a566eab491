/*
 * Exception for failed BLE connections that may carry the peripheral involved; the peripheral
 * constructor builds its message from that peripheral's Uuid.
 */
using System;
using Shiny.BluetoothLE;

namespace TalviRa.BluetoothSDK.Exceptions
{
	public class BleConnectionException : BleException
	{
        public BleConnectionException(string message) : base(message)
        { }

        public BleConnectionException(string message, Exception exception) : base(message, exception)
        { }
        
		public BleConnectionException(IPeripheral peripheral) : base($"Failed to connect to {peripheral.Uuid}")
		{
			this.Peripheral = peripheral;
		}

		public IPeripheral Peripheral { get; }

	}
}
