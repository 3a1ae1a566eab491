/*
 * Binds the shared relay command to the Duo byte channel. Bytes are read from the peripheral's Duo
 * stream and written with SendDuoAsync, whose task is not awaited.
 */
using System;
using TalviRa.BluetoothSDK.Commands.Shared;
using Shiny.BluetoothLE;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class RelayMessageCmd : AbstractRelayMessageCmd
    {
        protected override IObservable<byte[]> Receive(IBluetoothDevice device)
        {
            return device.Peripheral.ReceiveDuoBytes();
        }

        protected override void SendData(IBluetoothDevice device, byte[] data)
        {
            device.SendDuoAsync(data);
        }
    }
}
