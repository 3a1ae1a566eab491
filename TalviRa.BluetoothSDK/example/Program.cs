/*
 * Command-line walk-through of the SDK against one lock. It boots the app host and resolves the
 * Bluetooth, command and key services from its container, then scans for the lock, reads its
 * firmware, runs setup only if needed, unlocks it and reads its state back. Every Bluetooth step
 * is limited by StepTimeout. Progress lines go to the real standard output, while everything else
 * the app writes goes to stderr. Exit codes are 0 for success, 1 for any failure and 2 for bad
 * usage.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using TalviRa.AndroidHost;
using TalviRa.App;
using TalviRa.App.Abstractions;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.Enums;
using FridayDeviceType = TalviRa.Messages.Enumerations.FridayDeviceType;

namespace TalviRa.BluetoothSDK.Example
{
    /// <summary>
    /// Usage: example MANUFACTURER_ID SETUP_CODE. Boots the app, finds the lock, sets it up if it is
    /// in setup mode, unlocks it and reads its state back. The app's own log goes to stderr.
    /// </summary>
    static class Program
    {
        const FridayDeviceType Duo = FridayDeviceType.Duo;
        static readonly TimeSpan StepTimeout = TimeSpan.FromSeconds(60);
        /// <summary>
        /// Holds the real standard output captured before the redirect, so that only Step's lines
        /// reach stdout.
        /// </summary>
        static TextWriter _out;

        static async Task<int> Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: example MANUFACTURER_ID SETUP_CODE   (e.g. D0D0A1B2C3D4 123456)");
                return 2;
            }

            // Capture stdout first; swapping these two lines would send Step's output to stderr as
            // well.
            _out = Console.Out;
            Console.SetOut(Console.Error);
            try
            {
                // The manufacturer id is upper-cased, so "d0d0..." and "D0D0..." are passed the
                // same way.
                return await Run(args[0].ToUpperInvariant(), args[1]);
            }
            catch (Exception ex)
            {
                // Every failure ends here, including a TimeoutException from any step or an empty
                // result from LastAsync. It prints the exception type and message and exits with
                // 1.
                Step($"Failed: {ex.GetType().Name}: {ex.Message}");
                return 1;
            }
        }

        static async Task<int> Run(string manufacturerId, string setupCode)
        {
            Step("Starting the app");
            Host.Boot();
            var bluetooth = MainApp.Resolve<IBluetoothService>();
            var commands = MainApp.Resolve<IBleCommandFactory>();
            var keys = MainApp.Resolve<IApplicationKeys>();

            Step($"Looking for lock {manufacturerId}");
            // Catch turns a scan that times out after 60 seconds, or fails in any way, into a null
            // device rather than an exception.
            var device = await bluetooth.ScanForPeripheral(manufacturerId).Timeout(StepTimeout).Catch(Observable.Return<IBluetoothDevice>(null)).FirstAsync();
            // With the null-conditional, a missing device also compares unequal to Duo, so both
            // cases exit here.
            if (device?.AdvertisementData.DeviceType != Duo)
            {
                Step(device == null ? "No such lock in range" : "That lock is not a Duo");
                return 1;
            }
            device.PersistConnection();
            Step($"Connected to {device.ManufacturerID} ({(device.IsInSetupMode ? "in setup mode" : "set up")})");

            // LastAsync waits for the command's sequence to complete and takes its final value.
            var info = await commands.Create<IReadDeviceInfoCmd>(Duo).Execute(device).Timeout(StepTimeout).LastAsync();
            Step($"Firmware {info.Major}.{info.Minor}.{info.Build}");

            // A lock that is already set up skips key exchange and goes straight to unlocking.
            if (device.IsInSetupMode)
            {
                // LastOrDefaultAsync accepts a sequence that completes without a value; the result
                // is not used.
                await commands.Create<IStartSetupCmd>(Duo).SetAppPublicKey(keys.KeyPair.PublicKey).Execute(device).Timeout(StepTimeout).LastOrDefaultAsync();
                Step("Setup started with the app's key");
                // The code text is sent as UTF-8 bytes, so "123456" becomes six bytes.
                var accepted = await commands.Create<ISendSetupCodeCmd>(Duo).SetCode(Encoding.UTF8.GetBytes(setupCode)).Execute(device).Timeout(StepTimeout).LastAsync();
                if (!accepted)
                {
                    Step($"Setup code {setupCode} was refused by the lock");
                    return 1;
                }
                Step("Setup code accepted");
            }

            var reached = await commands.Create<IWriteLockStateCmd>(Duo).SetDesiredState(LockState.Unsecure).Execute(device).Timeout(StepTimeout).LastAsync();
            Step($"Unlocked (angle {reached.Position})");

            var state = await commands.Create<IReadLockStateCmd>(Duo).Execute(device).Timeout(StepTimeout).LastAsync();
            Step($"Lock state read back: {state}");
            return 0;
        }

        static void Step(string text) => _out.WriteLine("==> " + text);
    }
}
