/*
 * Runs the booted Android head and checks its platform services as the app resolves them: browser
 * sign-in, push, notifications, contacts, device info and status bar, geofencing, the auto-unlock
 * map, DFU, two renderers and the logger. Each test calls Host.Boot and then reads the platform's
 * recorded state, such as started activities, active notifications and channels, and the app's log
 * file. The collection attribute places these tests with the app start tests, which xUnit runs one
 * after another. This matters because they share the booted app, the log and static platform
 * values such as the SDK level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Android.Views;
using Android.Widget;
using Firebase.Messaging;
using IdentityModel.OidcClient.Browser;
using Shiny.BluetoothLE;
using Shiny.Locations;
using TalviRa.AndroidHost;
using TalviRa.App;
using TalviRa.App.Abstractions;
using TalviRa.App.Droid;
using TalviRa.App.Droid.Activities;
using TalviRa.App.Droid.Renderers;
using TalviRa.App.Droid.Services;
using TalviRa.App.Models;
using TalviRa.App.Views.Partials;
using TalviRa.BluetoothSDK;
using TalviRa.Tests.App;
using TalviRa.Tests.Duo;
using Location = Xamarin.Essentials.Location;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Color = Android.Graphics.Color;
using ILogger = TalviRa.Abstractions.ILogger;
using Region = TalviRa.App.Models.Region;

namespace TalviRa.Tests.Services
{
    /// <summary>
    /// J2–J9 and the log: the head's platform services as the booted app joins them.
    /// </summary>
    [Collection(nameof(AppStartTests))]
    public class HeadServicesTests
    {
        /// <summary>
        /// The system notification manager, read to see what was posted.
        /// </summary>
        static NotificationManager Shade => (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);

        /// <summary>
        /// The log file being written: app.log rolls over to app_001.log and on at 5 MB.
        /// </summary>
        static string AppLog => Directory.GetFiles(Configuration.LogsDirectory, "app*.log").OrderBy(File.GetLastWriteTimeUtc).Last();

        /// <summary>
        /// Reading from an offset taken before the test leaves out lines other tests wrote to the
        /// same file.
        /// </summary>
        static string ReadLog(long from)
        {
            // The logger keeps the file open, hence FileShare.ReadWrite.
            using var stream = new FileStream(AppLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            stream.Position = from;
            return new StreamReader(stream).ReadToEnd();
        }

        static async Task Until(Func<bool> condition)
        {
            // Polls up to 100 times, 100 ms apart, so about ten seconds. It then asserts once
            // more, so a timeout fails the test.
            for (var waited = 0; waited < 100 && !condition(); waited++)
            {
                await Task.Delay(100);
            }

            Assert.True(condition());
        }

        [Fact]
        public async Task SignInOpensACustomTabAndCompletesOnTheRedirect()
        {
            Host.Boot();
            const string start = "https://login.talvira.test/authorize?client_id=app";
            const string redirect = "talvira://callback?code=abc";

            // The sign-in task stays pending until a redirect arrives.
            var result = MainApp.Resolve<IBrowser>().InvokeAsync(new BrowserOptions(start, "talvira://callback"));
            // The custom tab is the started activity whose data is the start URL. NoHistory keeps
            // it out of the back stack.
            var tab = Context.StartedActivities.Last(i => i.DataString == start);
            Assert.Equal((Intent.ActionView, ActivityFlags.NoHistory), (tab.Action, tab.Flags));
            Assert.False(result.IsCompleted);

            // The redirect enters through OidcCallbackActivity as a view intent carrying the
            // callback URL.
            var callback = new OidcCallbackActivity { Intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(redirect)) };
            callback.PerformCreate(null);

            Assert.Equal(redirect, (await result).Response);
            // The callback activity finishes itself and brings MainActivity back.
            Assert.True(callback.IsFinishing);
            Assert.Equal(typeof(MainActivity), Context.StartedActivities.Last().Component.Type);
            // A late second redirect finds no waiting sign-in.
            new OidcCallbackActivity { Intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(redirect)) }.PerformCreate(null);

            // A sign-in its caller gives up (its tab closed with no redirect) ends, and the next
            // sign-in alone gets the next redirect.
            using var cancel = new System.Threading.CancellationTokenSource();
            // Cancelling the token ends the pending sign-in as canceled, so it no longer claims
            // the next redirect.
            var abandoned = MainApp.Resolve<IBrowser>().InvokeAsync(new BrowserOptions(start, "talvira://callback"), cancel.Token);
            cancel.Cancel();
            Assert.True(abandoned.IsCanceled);
            var next = MainApp.Resolve<IBrowser>().InvokeAsync(new BrowserOptions(start, "talvira://callback"));
            // The changed URL shows the new sign-in got this redirect and not a stale one.
            new OidcCallbackActivity { Intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(redirect + "2")) }.PerformCreate(null);
            Assert.Equal(redirect + "2", (await next).Response);
        }

        [Fact]
        public async Task PushStoresTheTokenAndShowsMessagesWithTitleAndBody()
        {
            Host.Boot();
            var title = "Door " + Guid.NewGuid().ToString("N");
            // The Firebase service is created directly and fed a token and two messages.
            var firebase = new AndroidPushMessageService();

            firebase.OnNewToken("tok");
            firebase.OnMessageReceived(new RemoteMessage(new Dictionary<string, string> { ["title"] = title, ["body"] = "Unlocked" }));
            // This message has a title but no body. Both titles share the same prefix, so the
            // single match below shows this one posted nothing.
            firebase.OnMessageReceived(new RemoteMessage(new Dictionary<string, string> { ["title"] = title + "!" }));

            // The new push token is saved in app storage under PushToken.
            Assert.Equal("tok", await MainApp.Resolve<IStorage>().Get(StorageKey.PushToken));
            var shown = Shade.GetActiveNotifications().Select(n => n.Notification.Extras).Where(e => e.GetString(Notification.ExtraTitle).StartsWith(title)).ToList();
            Assert.Equal("Unlocked", Assert.Single(shown).GetString(Notification.ExtraText));
        }

        [Fact]
        public void NotificationsOpenTheAppWithTitleAndMessageOnOneChannel()
        {
            Host.Boot();
            var notifications = MainApp.Resolve<INotificationService>();

            // The first schedule creates the General channel, which is read here to check that the
            // second schedule reuses it.
            var first = notifications.ScheduleNotification("Front door", "Unlocked", NotificationChannelType.General);
            var channel = Shade.NotificationChannels.Single(c => c.Id == "General");
            var second = notifications.ScheduleNotification("Front door", "Locked", NotificationChannelType.General);

            Assert.Same(channel, Shade.NotificationChannels.Single(c => c.Id == "General"));
            Assert.Equal("General notifications", channel.Description);
            // Each scheduled notification gets its own id.
            Assert.NotEqual(first, second);
            var posted = Shade.GetActiveNotifications().ToDictionary(n => n.Id, n => n.Notification);
            Assert.Equal("Unlocked", posted[first].Extras.GetString(Notification.ExtraText));
            // Android hands back the first pending intent, with its extras, for a second one of the
            // same request code and target.
            Assert.NotEqual(posted[first].ContentIntent.RequestCode, posted[second].ContentIntent.RequestCode);
            // Tapping the second notification opens MainActivity with its own title and message as
            // extras.
            var tap = posted[second].ContentIntent.Intent;
            Assert.Equal(typeof(MainActivity), tap.Component.Type);
            Assert.Equal(("Front door", "Locked"), (tap.GetStringExtra("title"), tap.GetStringExtra("message")));

            NotificationEventArgs received = null;
            notifications.NotificationReceived += (sender, args) => received = args;
            // ReceiveNotification raises NotificationReceived before returning, so received is
            // already set on the next line.
            notifications.ReceiveNotification("Back door", "Opened");
            Assert.Equal(("Back door", "Opened"), (received.Title, received.Message));
        }

        [Fact]
        public void ContactsAreReadOnlyWithAccess()
        {
            Host.Boot();
            var contacts = MainApp.Resolve<IContactService>();
            // With the contacts permission denied, GetContacts returns an empty list rather than
            // throwing.
            Context.GrantPermission("android.permission.READ_CONTACTS", false);
            Assert.Empty(contacts.GetContacts());

            Context.GrantPermission("android.permission.READ_CONTACTS");
            var read = contacts.GetContacts().ToList();

            // Names and numbers come from the platform's contact data, in the order shown.
            Assert.Equal(new[] { "Aino Korhonen", "Mikko Nieminen" }, read.Select(c => c.Name));
            Assert.Equal(new[] { "+358507654321" }, read[0].PhoneNumbers);
            Assert.Empty(read[0].Emails);
            // A contact without a photo has a null PhotoStream. For a contact with a photo,
            // PhotoStream is a function that opens the stream.
            Assert.Null(read[0].PhotoStream);
            Assert.Equal(new[] { "0401234567", "09876543" }, read[1].PhoneNumbers);
            Assert.Equal(new[] { "mikko@example.com", "mikko.nieminen@example.org" }, read[1].Emails);
            using var photo = read[1].PhotoStream();
            // The first byte shows the stream opened onto the contact's photo data.
            Assert.Equal(0x89, photo.ReadByte());
        }

        [Fact]
        public void DeviceInfoAndStatusBarColourFromApi21()
        {
            var window = Host.Boot().Window;
            var device = MainApp.Resolve<IDeviceInfoService>();
            // The device id is 16 lowercase hex characters.
            Assert.Matches("^[0-9a-f]{16}$", device.GetDeviceId());
            Assert.Equal(TalviRa.Api.Client.Contracts.DeviceType.Android, device.GetDeviceType());

            var environment = MainApp.Resolve<IEnvironment>();
            // TranslucentStatus is set first, to show that SetStatusBarColor clears it while
            // adding DrawsSystemBarBackgrounds.
            window.AddFlags(WindowManagerFlags.TranslucentStatus);
            environment.SetStatusBarColor(System.Drawing.Color.FromArgb(0x12, 0x34, 0x56), true);
            Assert.Equal(new Color(0x12, 0x34, 0x56), window.StatusBarColor);
            Assert.Equal(WindowManagerFlags.DrawsSystemBarBackgrounds, window.Flags & (WindowManagerFlags.DrawsSystemBarBackgrounds | WindowManagerFlags.TranslucentStatus));

            // SdkInt is a shared static. It is set below API 21 only inside try, so finally can
            // restore it for other tests.
            Build.VERSION.SdkInt = (BuildVersionCodes)20;
            try
            {
                environment.SetStatusBarColor(System.Drawing.Color.Red, false);
            }
            finally
            {
                Build.VERSION.SdkInt = BuildVersionCodes.Tiramisu;
            }

            // Below API 21 the call changes nothing, so the earlier colour remains.
            Assert.Equal(new Color(0x12, 0x34, 0x56), window.StatusBarColor);
        }

        [Fact]
        public async Task GeofenceListsRegionsAndReportsTransitions()
        {
            Host.Boot();
            var geofence = MainApp.Resolve<IGeofenceService>();
            // The manager is cast to GeofenceManager so the test can report transitions the way
            // the platform would.
            var host = (GeofenceManager)MainApp.Resolve<IGeofenceManager>();
            var events = new List<string>();
            geofence.RegionEntered += (sender, id) => events.Add("in " + id);
            geofence.RegionExited += (sender, id) => events.Add("out " + id);

            await geofence.StartMonitoringRegion(new Region("home", new Location(60.17, 24.94), 150, "Home"));
            var region = Assert.Single(await geofence.GetMonitoredRegions(), r => r.Identifier == "home");
            Assert.Equal((60.17, 24.94, 150d), (region.Center.Latitude, region.Center.Longitude, region.Radius));

            await host.ReportTransition("home", GeofenceState.Entered);
            await host.ReportTransition("home", GeofenceState.Exited);
            await geofence.StopMonitoringRegion("home");
            // After StopMonitoringRegion, a transition for the region raises no event.
            await host.ReportTransition("home", GeofenceState.Entered);

            Assert.Equal(new[] { "in home", "out home" }, events);
            Assert.DoesNotContain(await geofence.GetMonitoredRegions(), r => r.Identifier == "home");
        }

        [Fact]
        public void AutoUnlockMapPinAndCircleFollowTheRegion()
        {
            var map = new AutoUnlockMap();
            // The renderer is created on the booted activity, and its Google map holds the marker
            // and circle drawn for the region.
            var google = ((AutoUnlockMapRenderer)Platform.CreateRendererWithContext(map, Host.Boot())).Control.Map;

            map.Region = new Region("home", new Location(60.17, 24.94), 100, "Home");
            var pin = Assert.Single(google.Markers);
            var circle = Assert.Single(google.Circles);
            Assert.Equal(("Home", 60.17, 24.94, 100d), (pin.Title, circle.Center.Latitude, circle.Center.Longitude, circle.Radius));

            // Changing only the radius updates the existing marker and circle in place.
            map.Region = new Region("home", new Location(60.17, 24.94), 250, "Home");
            Assert.Same(pin, Assert.Single(google.Markers));
            Assert.Same(circle, Assert.Single(google.Circles));
            Assert.Equal(250, circle.Radius);

            // Moving the centre leaves one marker and one circle, both at the new position.
            map.Region = new Region("home", new Location(60.2, 24.9), 250, "Home");
            Assert.Equal((60.2, 24.9), (Assert.Single(google.Markers).Position.Latitude, Assert.Single(google.Markers).Position.Longitude));
            var moved = Assert.Single(google.Circles);
            Assert.Equal((60.2, 24.9, 250d), (moved.Center.Latitude, moved.Center.Longitude, moved.Radius));

            // A different region replaces the title and radius, still with one marker and one
            // circle.
            map.Region = new Region("work", new Location(60.3, 24.8), 100, "Work");
            Assert.Equal("Work", Assert.Single(google.Markers).Title);
            Assert.Equal(100, Assert.Single(google.Circles).Radius);
        }

        [Fact]
        public async Task DfuSendsTheDefaultFirmwareAndItsNotificationReopensTheApp()
        {
            // The Uno of stubs/Locks/locks.json, in range since boot.
            const string unoLock = "0A0B1C2D3E4F", address = "0A:0B:1C:2D:3E:4F";
            var mainActivity = Host.Boot();
            var bluetooth = MainApp.Resolve<IBluetoothService>();
            // The lock is found by scanning, so the test waits until the Bluetooth service has
            // seen it.
            await Until(() => DuoLockTests.Seen(bluetooth, unoLock) != null);
            var peripheral = DuoLockTests.Seen(bluetooth, unoLock).Peripheral;
            // A firmware.zip in the app data directory, holding a 6000-byte app.bin of zeros, is
            // the default firmware the update sends.
            var firmware = Path.Combine(Configuration.AppDataDirectory, "firmware.zip");
            using (var zip = new ZipArchive(File.Create(firmware), ZipArchiveMode.Create))
            using (var bin = zip.CreateEntry("app.bin").Open())
            {
                bin.Write(new byte[6000]);
            }

            // Only log lines after this offset belong to this update.
            var from = new FileInfo(AppLog).Length;
            // The subscription stays open until the completed line is logged, then is disposed.
            using (MainApp.Resolve<INordicDFUService>().Update(peripheral).Subscribe())
            {
                await Until(() => ReadLog(from).Contains(address + " DFU completed"));
            }

            // The firmware file is removed so later tests do not find it.
            File.Delete(firmware);
            Assert.Contains(address + ": Proress 100", ReadLog(from));

            // The user has left the app; tapping the DFU notification starts its activity as the
            // task root, which starts the app.
            mainActivity.Finish();
            var tap = Shade.GetActiveNotifications().Single(n => n.Notification.ChannelId == "dfu").Notification.ContentIntent.Intent;
            // The activity type comes from the notification's intent and is created through its
            // non-public constructor, as the platform would do.
            var activity = (Activity)Activator.CreateInstance(tap.Component.Type, true);
            activity.Intent = tap;
            activity.PerformCreate(null);

            var relaunch = Context.StartedActivities.Last();
            // The relaunch starts MainActivity in a new task and passes the lock's address as
            // deviceAddress.
            Assert.Equal((typeof(MainActivity), ActivityFlags.NewTask, address), (relaunch.Component.Type, relaunch.Flags, relaunch.GetStringExtra("deviceAddress")));
            // The notification's activity finishes itself once it has started the app.
            Assert.True(activity.IsFinishing);
        }

        [Fact]
        public void SearchBarAndPickerRenderersStyleTheirControls()
        {
            var context = Host.Boot();

            var searchBar = (ViewRenderer<SearchBar, SearchView>)Platform.CreateRendererWithContext(new SearchBar(), context);
            var picker = (ViewRenderer<Picker, EditText>)Platform.CreateRendererWithContext(new Picker(), context);

            // The renderers set the search view's background colour and right-align the picker's
            // text.
            Assert.Equal(new Color(0xF2, 0xF2, 0xF7), searchBar.Control.BackgroundColor);
            Assert.Equal(GravityFlags.Right, picker.Control.Gravity);
        }

        [Fact]
        public void LoggerWritesEverythingToTheLogFileAndDebugUpToTheConsole()
        {
            Host.Boot();
            var logger = MainApp.Resolve<ILogger>();
            var marker = Guid.NewGuid().ToString("N");
            // The offset taken before logging lets the read below see only this test's lines.
            var from = new FileInfo(AppLog).Length;
            var console = new StringWriter();
            var previous = Console.Out;
            // Console output is captured into a StringWriter and restored in finally, so later
            // tests write to the real console.
            Console.SetOut(console);
            try
            {
                logger.Debug("shown " + marker);
                logger.Verbose("filed " + marker);
            }
            finally
            {
                Console.SetOut(previous);
            }

            var file = ReadLog(from);
            // The file gets the Debug line with its short level code and the test's caller info.
            Assert.Matches($@"\[DBG\] \[HeadServicesTests.cs:\d+\] \[{nameof(LoggerWritesEverythingToTheLogFileAndDebugUpToTheConsole)}\] shown {marker}", file);
            // Verbose output reaches the file as well.
            Assert.Contains("[VRB] ", file);
            Assert.Contains("filed " + marker, file);
            // The console line spells the level out as Debug and keeps the same caller info, while
            // the Verbose line never reaches the console.
            Assert.Matches($@"\[Debug\] \[HeadServicesTests.cs:\d+\] \[{nameof(LoggerWritesEverythingToTheLogFileAndDebugUpToTheConsole)}\] shown {marker}", console.ToString());
            Assert.DoesNotContain("filed " + marker, console.ToString());
        }
    }
}
