// Stand-in for Android's launcher: `dotnet run --project stubs/AndroidHost` starts the app and
// keeps it running until Ctrl+C.
using System;
using System.Threading;

namespace TalviRa.AndroidHost
{
    static class Program
    {
        static void Main()
        {
            using var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, args) =>
            {
                args.Cancel = true;
                stopped.Set();
            };

            Host.Boot();
            stopped.Wait();
        }
    }
}
