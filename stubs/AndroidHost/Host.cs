// Stand-in for Android starting the app (the platform, not rebuilt): it puts the simulated locks in
// the radio's range, creates MainApplication and calls OnCreate, then creates MainActivity and lets
// it run OnCreate, as Android does when the app is launched. Nothing else.
using System;
using Android.Runtime;
using TalviRa.App.Droid;
using TalviRa.Locks;

namespace TalviRa.AndroidHost
{
    public static class Host
    {
        static readonly object Gate = new object();
        static MainActivity _activity;

        /// <summary>
        /// Puts the locks of the settings file in range, then starts the app. The app lives as
        /// long as the process: later calls return the activity already running.
        /// </summary>
        public static MainActivity Boot()
        {
            lock (Gate)
            {
                if (_activity != null)
                {
                    return _activity;
                }

                RegisterLocks();

                var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                application.OnCreate();

                _activity = new MainActivity();
                _activity.PerformCreate(null);
                return _activity;
            }
        }

        /// <summary>
        /// The one place the host brings simulated locks (stubs/Locks) into the radio's range, from
        /// a settings file; null means stubs/Locks/locks.json, copied beside the program.
        /// </summary>
        public static void RegisterLocks(string settingsPath = null) => SimulatedLocks.Register(settingsPath);
    }
}
