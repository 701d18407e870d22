/*
 * Tests of the jobs reached from the app's side menu, each signing in on the shared fixture's stub
 * site with the JSON or XML API. They cover the message folder with its badge and read status, the
 * support page and the activities its fields start, and the settings page's status lines and
 * links. They also cover the about page, the landscape side-menu option, and the clear-data and
 * change-site prompts. Opened checks which activities the app asked Android to start, and Shown
 * reads a labelled value on screen. The support, settings and landscape tests undo their changes
 * to server data, connectivity or screen size in finally.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Controls;
using CalreMex.EvneRo.Forms.Services;
using CalreMex.EvneRo.Forms.Views;
using CalreMex.EvneRo.Localization;
using CalreMex.EvneRo.ViewModels;
using Xunit;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>Jobs reached through the side menu: read messages, support, settings, about, change site / clear data.</summary>
    [Collection("MainActivity")]
    public class MenuJobsTests
    {
        private readonly MainActivityFixture fixture;

        public MenuJobsTests(MainActivityFixture fixture) => this.fixture = fixture;

        /// <summary>Waits until the device was asked to open <paramref name="action"/> on <paramref name="data"/>.</summary>
        private static void Opened(string action, string data)
            => Assert.True(AppDriver.WaitFor(() => Context.StartedActivities.Any(x => x.Action == action && System.Uri.UnescapeDataString(x.Data?.ToString() ?? "") == data)),
                string.Join(", ", Context.StartedActivities.Select(x => x.Action + " " + x.Data)));

        /// <summary>
        /// Text of the first labelled control with this header; First throws when none is shown.
        /// </summary>
        private static string Shown(string header)
            => AppDriver.Find<HeadedLabelControl>().First(x => x.Header == header).Text;

        /// <summary>Signs in and waits, as a person does, until the home page lists the plans.</summary>
        private HomeViewModel SignIn(bool json)
        {
            // AppDriver.SignIn returns the home page, whose binding context is the home view
            // model.
            return (HomeViewModel)AppDriver.SignIn(fixture, json).BindingContext;
        }

        private SettingsView OpenSettings()
        {
            // Settings is opened from the menu after a JSON sign-in.
            SignIn(true);
            AppDriver.TapMenuItem(LocalizedResources.View_SettingsMenuLabel);
            return AppDriver.WaitForPage<SettingsView>();
        }

        /// <summary>Messaging is JSON only: the XML site's menu has no notifications entry.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ReadMessages_BadgeFolderMessageSiblingsAndTheServerKeepsTheReadStatus(bool json)
        {
            var site = fixture.Server.Site;
            var jdoe = site.Data.Users.First(x => x.Username == "jdoe");
            // Message 1 is marked unread for jdoe on the server first, so reading it can be
            // expected to lower the badge by exactly one.
            site.SetRead(jdoe, 1, false);
            var home = SignIn(json);
            if (!json)
            {
                Assert.DoesNotContain(home.MenuViewModel.MenuItems, x => x.Name == LocalizedResources.View_NotificationsMenuLabel);
                return;
            }

            // The expected badge is the server's unread count for jdoe.
            var unread = site.MessagesOf(jdoe).Count(x => !site.IsRead(x, jdoe));
            Assert.True(AppDriver.WaitFor(() => AppDriver.Find<BadgeControl>().Any(x => x.Number == unread)), $"badge {home.MenuViewModel.BadgeNumber}, server {unread}");

            AppDriver.TapMenuItem(LocalizedResources.View_NotificationsMenuLabel);
            var folder = (MessageFolderViewModel)AppDriver.WaitForPage<MessageFolderView>().BindingContext;
            // The folder must list jdoe's messages in the server's order, compared by text.
            var expected = site.MessagesOf(jdoe).Select(x => x.Text).ToList();
            Assert.True(AppDriver.WaitFor(() => folder.Items.Select(x => x.Text).SequenceEqual(expected)));

            // Opens message 1 at its position in the folder.
            var index = expected.IndexOf(site.Data.Messages.First(x => x.Id == 1).Text);
            AppDriver.TapItem(folder.Items[index]);
            var message = (MessageViewModel)AppDriver.WaitForPage<MessageView>().BindingContext;
            Assert.True(AppDriver.WaitFor(() => message.Message?.Id == 1));
            // The sibling is the next message, or the previous one when message 1 is last. With
            // three messages and message 1 at index 2, the sibling is index 1, reached with the up
            // arrow.
            var sibling = index + 1 < expected.Count ? index + 1 : index - 1;
            AppDriver.TapIcon(sibling > index ? "IconDownArrow" : "IconUpArrow");
            Assert.True(AppDriver.WaitFor(() => message.Message?.Text == expected[sibling]));
            // Reading message 1 lowers the menu badge by one before the server is told.
            Assert.True(AppDriver.WaitFor(() => home.MenuViewModel.BadgeNumber == unread - 1));

            // The read status reaches the server with the next reload (pull to refresh on the folder);
            // going back home closes the folder (its change subscription holds the test's context).
            AppDriver.TapIcon("IconBackArrow");
            AppDriver.WaitForPage<MessageFolderView>();
            // Runs the refresh command directly, as pull to refresh would.
            folder.RefreshViewModel.RefreshCommand.Execute(null);
            Assert.True(AppDriver.WaitFor(() => site.IsRead(site.Data.Messages.First(x => x.Id == 1), jdoe)));
            AppDriver.TapIcon("IconBackArrow");
            AppDriver.WaitForPage<HomeView>();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Support_ShowsTheServersSupportInfoAndItsFieldsAct(bool json)
        {
            var support = fixture.Server.Site.Data.Support;
            var text = support.Message;
            // Suffixing the server's support message with the API name makes the page show text
            // fetched in this run; finally puts the text back.
            support.Message = text + " (" + (json ? "JSON" : "XML") + ")";
            // Earlier started activities are cleared so Opened matches only those this test
            // causes.
            Context.StartedActivities.Clear();
            try
            {
                SignIn(json);
                AppDriver.TapMenuItem(LocalizedResources.View_SupportMenuLabel);
                var view = (SupportViewModel)AppDriver.WaitForPage<SupportView>().BindingContext;
                // Fields are expected in the order message, contact name, email, phone, web
                // address.
                var expected = new[] { support.Message, support.ContactName, support.Email, support.Phone, support.Url };
                // The wait's result is not asserted; the following Assert.Equal reports the
                // difference if the fields never matched.
                AppDriver.WaitFor(() => view.Fields.Select(x => x.Value).SequenceEqual(expected));
                Assert.Equal(expected, view.Fields.Select(x => x.Value));

                // The email field's compose choice starts a sendto intent for mailto plus the
                // address, and the web field's open choice starts a view intent for the URL.
                AppDriver.TapItem(view.Fields[2]);
                AppDriver.Choose(LocalizedResources.UserInteractionService_ComposeEmailMenuItemLabel);
                Opened(Intent.ActionSendto, "mailto:" + support.Email);
                AppDriver.TapItem(view.Fields[4]);
                AppDriver.Choose(LocalizedResources.UserInteractionService_OpenWebAddressMenuItemLabel);
                Opened(Intent.ActionView, support.Url);
            }
            finally
            {
                support.Message = text;
            }
        }

        [Fact]
        public void Settings_StatusLinesSystemSettingsAndMobileSite()
        {
            Context.StartedActivities.Clear();
            OpenSettings();
            Assert.Equal(LocalizedResources.SettingsView_OnlineLabel, Shown(LocalizedResources.SettingsView_ConnectionStatusLabel));
            var connectivity = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            // With the stub connectivity off, the status line turns to offline; connectivity is
            // restored in finally.
            connectivity.SetConnected(false);
            try
            {
                Assert.True(AppDriver.WaitFor(() => Shown(LocalizedResources.SettingsView_ConnectionStatusLabel) == LocalizedResources.SettingsView_OfflineLabel));
            }
            finally
            {
                connectivity.SetConnected(true);
            }

            // Blocks on the service's enabled state, which the push switch must settle to.
            var push = ServiceLocator.Instance.Resolve<IPushNotificationService>().GetIsEnabledAsync().Result;
            Assert.True(AppDriver.WaitFor(() => AppDriver.Find<SwitchControl>().First(x => x.Header == LocalizedResources.SettingsView_PushNotificationsLabel).IsToggled == push));
            Assert.Equal(fixture.Server.BaseUrl, AppDriver.Find<TextEntryControl>().First(x => x.Header == LocalizedResources.SettingsView_UrlLabel).Text);

            // The system settings button opens the app details screen for this package, and the
            // mobile site button opens the base URL with mobile appended.
            AppDriver.Tap(LocalizedResources.SettingsView_SystemAppSettingsButtonLabel);
            Opened(Android.Provider.Settings.ActionApplicationDetailsSettings, "package:" + Application.Context.PackageName);
            AppDriver.Tap(LocalizedResources.SettingsView_MobileSiteButtonLabel);
            Opened(Intent.ActionView, fixture.Server.BaseUrl + "mobile");
        }

        /// <summary>The app's description, copyright and version with the site's API generation.</summary>
        [Fact]
        public void About_ShowsTheAppsDescriptionCopyrightAndVersion()
        {
            OpenSettings();
            AppDriver.Tap(LocalizedResources.SettingsView_AboutButtonLabel);
            var about = (AboutViewModel)AppDriver.WaitForPage<AboutView>().BindingContext;
            var device = ServiceLocator.Instance.Resolve<IDeviceInformationService>();
            var labels = AppDriver.Find<Xamarin.Forms.Label>().Select(x => x.Text).ToList();
            Assert.Contains(device.Description, labels);
            Assert.Contains(device.Copyright, labels);
            Assert.False(string.IsNullOrEmpty(device.Description) || string.IsNullOrEmpty(device.Copyright));
            Assert.Contains(about.VersionViewModel.Version, labels);
            // The version line starts with the version label and code-base version and, after
            // OpenSettings' JSON sign-in, ends with API V2.
            Assert.StartsWith(LocalizedResources.AboutView_VersionLabel + " " + device.CodeBaseVersion, about.VersionViewModel.Version);
            Assert.EndsWith("API V2", about.VersionViewModel.Version);
        }

        /// <summary>On a tablet turned sideways the menu stands beside the page, unless Settings hides it.</summary>
        [Fact]
        public void Settings_HideSideMenuInLandscape()
        {
            // The display metrics are saved and swapped for a larger portrait size; size, rotation
            // and configuration are put back in finally.
            var metrics = Resources.System.DisplayMetrics;
            var (width, height) = (metrics.WidthPixels, metrics.HeightPixels);
            (metrics.WidthPixels, metrics.HeightPixels) = (2100, 3360);
            try
            {
                SignIn(true);
                // Rotating and passing the new configuration to the activity puts one menu control
                // beside the page.
                Resources.System.Rotate(Orientation.Landscape);
                fixture.Activity.OnConfigurationChanged(Resources.System.Configuration);
                Assert.True(AppDriver.WaitFor(() => AppDriver.Find<NavigationMenuControl>().Count == 1));

                AppDriver.TapMenuItem(LocalizedResources.View_SettingsMenuLabel);
                AppDriver.WaitForPage<SettingsView>();
                // After the setting is saved, the home page has no menu control beside it, though
                // Support is still reachable through the menu.
                AppDriver.Toggle(LocalizedResources.SettingsView_HideSideMenuInLandscapeLabel);
                Assert.True(AppDriver.WaitFor(() => ServiceLocator.Instance.Resolve<ISettingsService>().AppSettings.HideSideMenuInLandscape));
                AppDriver.TapIcon("IconBackArrow");
                AppDriver.WaitForPage<HomeView>();
                Assert.Empty(AppDriver.Find<NavigationMenuControl>());
                AppDriver.TapMenuItem(LocalizedResources.View_SupportMenuLabel);
                AppDriver.WaitForPage<SupportView>();
            }
            finally
            {
                Resources.System.Rotate(Orientation.Portrait);
                (metrics.WidthPixels, metrics.HeightPixels) = (width, height);
                // Passing the restored configuration to the activity returns its layout to
                // portrait for later tests.
                fixture.Activity.OnConfigurationChanged(Resources.System.Configuration);
            }
        }

        [Fact]
        public void ClearDataAndChangeSite_AskFirstThenResetTheAppToTheSiteAddressPage()
        {
            OpenSettings();
            AppDriver.Tap(LocalizedResources.SettingsView_ClearDataButtonLabel);
            // Declining the clear-data prompt, whose caption and message are checked, leaves
            // settings shown.
            var dialog = AppDriver.Answer(false);
            Assert.Equal(LocalizedResources.UserInteractionService_ClearDataCaption, dialog.Title);
            Assert.Equal(LocalizedResources.UserInteractionService_ClearDataAndSignOutMessage, dialog.Message);
            AppDriver.WaitForPage<SettingsView>();

            AppDriver.Tap(LocalizedResources.SettingsView_ChangeSiteUrlButtonLabel);
            // Accepting the change-site prompt clears the stored base URL, signs out and shows the
            // site address page.
            Assert.Equal(LocalizedResources.UserInteractionService_ChangeSiteUrlCaption, AppDriver.Answer(true).Title);
            AppDriver.WaitForPage<SiteUrlView>();
            var settings = ServiceLocator.Instance.Resolve<ISettingsService>().AppSettings;
            Assert.True(string.IsNullOrEmpty(settings.BaseUrl));
            Assert.False(ServiceLocator.Instance.Resolve<IAuthenticationService>().IsAuthenticated);
        }
    }
}
