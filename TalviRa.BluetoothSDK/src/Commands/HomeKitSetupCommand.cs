/*
 * Writes a fixed byte sequence to the HomeKit characteristic, waits two seconds and then completes
 * whatever the write returned; replies from the lock are ignored.
 */
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK.Commands
{
    public class HomeKitSetupCommand : BluetoothCommand
    {

        protected override async Task Run()
        {
            var result = await Device.SendAsync(new byte[] { 0x00, 0x01, 0x42, 0x01, 0x00 }, DeviceService.SendHomeKit, DeviceCharacteristic.HomeKitReceive);
            await Task.Delay(2000);
            Logger.Debug($"Could send HomeKit 'hack' {result}");
            Complete();
        }

        protected override void HandleMessage(Messages.Abstractions.IMessage message)
        {

        }
    }
}
