/*
 * Device-level tests that drive the app in the shared activity fixture against the stub server.
 * Push messages received by the platform messaging service become notifications whose tap opens
 * the message folder, either at once or after sign-in. Other tests cover the back button popping
 * pages down to the first, a stop and start of the activity reloading the unread badge, and logged
 * lines reaching the app's log file. The tests share the fixture's activity, server and service
 * locator, so each test signs in or connects on its own and puts back any server data it adds.
 * WaitFor is used wherever a result appears only after the triggering call returns.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;
using CalreMex.EvneRo.Forms.Android.Services;
using CalreMex.EvneRo.Forms.Controls;
using CalreMex.EvneRo.Forms.Services;
using CalreMex.EvneRo.Forms.Views;
using CalreMex.EvneRo.Localization;
using CalreMex.EvneRo.Stubs.Server;
using Firebase.Iid;
using Firebase.Messaging;
using Xunit;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>Jobs 24-27: push notifications, the back button, suspend and resume, the error log.</summary>
    [Collection("MainActivity")]
    public class DeviceJobsTests
    {
        /// <summary>
        /// The activity and stub server shared by every test in the MainActivity collection.
        /// </summary>
        private readonly MainActivityFixture fixture;

        public DeviceJobsTests(MainActivityFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// Resolves services from the same locator the running app uses.
        /// </summary>
        private static T Resolve<T>() => ServiceLocator.Instance.Resolve<T>();

        private static NotificationManager Notifications => (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

        /// <summary>The push service delivers a message to the app, and its notification is shown.</summary>
        private static Notification Push(string text)
        {
            // The text travels in the data payload under the key message. The notification
            // returned is the active one with id 0, the id the tests later tap.
            new PlatformMessagingService().OnMessageReceived(new RemoteMessage("sender", null, null, new System.Collections.Generic.Dictionary<string, string> { ["message"] = text }));
            return Notifications.ActiveNotifications[0];
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PushNotification_DeviceTokenReachesTheSiteAndTappingOpensTheMessages(bool json)
        {
            // Clearing the site's registered devices means the registration checked below can only
            // come from this sign-in.
            fixture.Server.Site.Devices.Clear();
            var home = AppDriver.SignIn(fixture, json);
            Assert.True(AppDriver.WaitFor(() => ((ViewModels.HomeViewModel)home.BindingContext).Items?.Count > 0));
            // The site must hold a device entry for jdoe carrying the same Firebase token the app
            // holds.
            Assert.True(AppDriver.WaitFor(() => fixture.Server.Site.Devices.Values.Any(d => d.Username == "jdoe" && d.Token == FirebaseInstanceId.Instance.Token)));

            // The pushed text becomes the notification's text extra.
            Assert.Equal("Meeting moved", Push("Meeting moved").Extras.GetString(Notification.ExtraText));
            Notifications.Tap(0);

            // Only the JSON API keeps a message history; on an XML site the tap leaves the app where it is.
            if (json)
            {
                AppDriver.WaitForPage<MessageFolderView>();
            }
            else
            {
                // On an XML site the scheduled open is dropped and the home page stays shown.
                Assert.True(AppDriver.WaitFor(() => !Resolve<IDeepLinkService>().IsScheduledToOpenNotifications));
                Assert.IsType<HomeView>(AppDriver.CurrentPage);
            }
        }

        [Fact]
        public void PushNotification_TappedWhileSignedOut_OpensTheMessagesAfterSignIn()
        {
            // Connects to the JSON site without signing in, so the tap finds the sign-in page.
            AppDriver.Connect(fixture, true);
            var contentIntent = Push("Site down").ContentIntent;
            // This extra in the content intent marks a launch as coming from a notification.
            Assert.True(contentIntent.Intent.Extras.GetBoolean("IsLaunchedFromNotification"));
            // From Android 12 a pending intent without the immutable or mutable flag is refused.
            Assert.True(contentIntent.Flags.HasFlag(PendingIntentFlags.Immutable));
            // Tapping while signed out schedules the messages to open, removes notification 0 and
            // leaves sign-in shown.
            Notifications.Tap(0);
            Assert.True(Resolve<IDeepLinkService>().IsScheduledToOpenNotifications);
            Assert.False(Notifications.ActiveNotifications.ContainsKey(0));
            Assert.IsType<SignInView>(AppDriver.CurrentPage);

            // Signing in carries out the scheduled open, after which the flag is cleared.
            AppDriver.Type(LocalizedResources.SignInView_UsernameLabel, "jdoe");
            AppDriver.Type(LocalizedResources.SignInView_PasswordLabel, "Passw0rd!");
            AppDriver.Tap(LocalizedResources.SignInView_SignInButtonLabel);

            AppDriver.WaitForPage<MessageFolderView>();
            Assert.False(Resolve<IDeepLinkService>().IsScheduledToOpenNotifications);
        }

        [Fact]
        public void BackButton_GoesBackAPage_AndOnTheFirstPageIsLeftToAndroid()
        {
            var home = AppDriver.SignIn(fixture, true);
            // Opens the first home item so there is a page to go back from.
            AppDriver.TapItem(((ViewModels.HomeViewModel)home.BindingContext).Items[0]);
            Assert.True(AppDriver.WaitFor(() => AppDriver.CurrentPage != home));

            // The back press pops that page and brings back the same home page instance without
            // finishing the activity.
            fixture.Activity.OnBackPressed();

            Assert.Same(home, AppDriver.WaitForPage<HomeView>());
            Assert.False(fixture.Activity.IsFinishing);

            // On the first page the app does not handle the press, so Android closes the activity.
            Assert.False(Resolve<IPlatformNavigationService>().HandleBackButtonPressed());
            // The home page stays current after the press the app does not handle.
            Assert.Same(home, AppDriver.CurrentPage);
        }

        [Fact]
        public void SuspendAndResume_ReloadsTheMessagesOnResume()
        {
            var home = AppDriver.SignIn(fixture, true);
            // The home action bar's badge must first match the server's unread count for jdoe.
            var badge = AppDriver.Find<ActionBarControl>(home).First();
            var unread = fixture.Server.Site.Data.Messages.Count(m => m.Recipients.Contains("jdoe") && !m.ReadBy.Contains("jdoe"));
            Assert.True(AppDriver.WaitFor(() => badge.BadgeNumber == unread));
            // A new message for jdoe, added to the server only while the app is stopped.
            var message = new MessageData { Id = 9001, CreatedDate = DateTime.UtcNow, Subject = "Drill", Text = "Drill at noon", Recipients = { "jdoe" } };

            // Stopping marks the app inactive; starting it again marks it active and reloads, so
            // the badge grows by one.
            fixture.Activity.PerformStop();
            Assert.False(Resolve<IAppLifetimeService>().IsApplicationActive);
            fixture.Server.Site.Data.Messages.Add(message);
            try
            {
                fixture.Activity.PerformStart();

                Assert.True(Resolve<IAppLifetimeService>().IsApplicationActive);
                Assert.True(AppDriver.WaitFor(() => badge.BadgeNumber == unread + 1));
            }
            finally
            {
                // Removing the added message in finally gives later tests the server's original
                // data.
                fixture.Server.Site.Data.Messages.Remove(message);
            }
        }

        [Fact]
        public void LoggedErrorAndInformation_AreAppendedWithTheirDateToTheLogFileInTheAppDataFolder()
        {
            var path = Resolve<IStorageNamingService>().GetPath(StorageFolder.Application, StorageFile.Log);
            // A fresh GUID ties the matched lines to this run rather than to earlier lines in the
            // same file.
            var id = Guid.NewGuid();

            Logger.Current.LogError("DJT: " + id);
            Logger.Current.LogInformation("DJT: " + id);

            Assert.StartsWith(Resolve<IDeviceInformationService>().StorageRootPath, path);
            // The error line is matched by its level and text. The information line must also
            // follow a yyyy-MM-dd HH:mm:ss.fff timestamp.
            Assert.True(AppDriver.WaitFor(() => ReadShared(path).Contains("Error DJT: " + id)));
            Assert.True(AppDriver.WaitFor(() => Regex.IsMatch(ReadShared(path), $@"\d{{4}}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{{3}} Information DJT: {id}")));
        }

        /// <summary>Reads the file as another program would, past the app's lock on it.</summary>
        private static string ReadShared(string path)
        {
            // Runs cat on the file and returns all it printed; standard error is redirected but
            // not read.
            using (var cat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("cat", path) { RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                return cat.StandardOutput.ReadToEnd();
            }
        }
    }
}
