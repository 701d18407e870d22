// Tests of stubs/Server (the stand-in of the site server) through the app's own clients: 005 XmlHttpClient and
// CommunicationService, built as ServiceLocator builds them (Logger.Current, the registered serializers).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;
using CalreMex.EvneRo.Services.Communication;
using CalreMex.EvneRo.Services.Serializers;
using CalreMex.EvneRo.Services.Settings;
using CalreMex.EvneRo.Stubs.Server;
using Xunit;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>
    /// IAsyncLifetime makes xUnit start a SiteServer before each test and dispose it afterwards, so
    /// each test talks to a server started for it alone.
    /// </summary>
    public class ServerTests : IAsyncLifetime
    {
        private SiteServer server;
        private XmlHttpClient xml;
        /// <summary>
        /// Both clients share one settings object; xml calls the XML API and json calls the JSON
        /// API, so a test can mix the two.
        /// </summary>
        private CommunicationService json;

        public async Task InitializeAsync()
        {
            server = await SiteServer.StartAsync();
            // The base URL of the server just started is the only setting the clients are given.
            var settings = new TestSettingsService(server.BaseUrl);
            xml = new XmlHttpClient(Logger.Current, settings, new TestDeviceInformationService(), new XmlSerializer(Logger.Current));
            json = new CommunicationService(Logger.Current, settings, new TestDeviceInformationService(), new JsonSerializer(Logger.Current));
        }

        public async Task DisposeAsync()
        {
            xml.Dispose();
            json.Dispose();
            // The clients are disposed first, then the server is stopped.
            await server.DisposeAsync();
        }

        /// <summary>
        /// Signs in over XML and returns the token. It does not check IsSuccess, so a failed
        /// sign-in gives whatever Token holds.
        /// </summary>
        private async Task<string> SignInAsync(string user, string password) => (await xml.AuthenticateAsync(user, password, null, null)).Content.Token;

        [Fact]
        public async Task SignIn_AcceptsOnlyTheRightPassword()
        {
            // Three attempts: a wrong password, a password sign-in as sso.user that must fail, and
            // a correct one that also registers push token push-1.
            var wrong = await xml.AuthenticateAsync("jdoe", "wrong", null, null);
            var sso = await xml.AuthenticateAsync("sso.user", "SsoPass1", null, null);
            var good = await xml.AuthenticateAsync("jdoe", "Passw0rd!", "push-1", "Android");

            Assert.False(wrong.Content.IsSuccess);
            Assert.False(string.IsNullOrEmpty(wrong.Content.Message));
            Assert.False(sso.Content.IsSuccess);
            Assert.True(good.Content.IsSuccess);
            Assert.False(string.IsNullOrEmpty(good.Content.Token));
            // A failed parse of the date would not give a future value, so this assertion also
            // checks the format.
            Assert.True(good.Content.ExpiryDate > DateTime.Now, "the expiry date must parse in the app's format");
            Assert.True(good.Content.CanSendMobileApp);
            // Only the successful sign-in registers a device, so exactly one device exists and it
            // holds push-1.
            Assert.Equal("push-1", server.Site.Devices.Values.Single().Token);
        }

        [Fact]
        public async Task Plans_AreListedAndRead_WithAValidTokenOnly()
        {
            var token = await SignInAsync("jdoe", "Passw0rd!");

            var list = await xml.GetEntitiesAsync("jdoe", token);
            var plan = (await xml.GetEntityAsync("jdoe", token, "759")).Content;
            var contacts = plan.Sections.Single(x => x.Identifier == "Responsibilities");
            var document = plan.Sections.SelectMany(x => x.Items).SelectMany(x => x.Fields).Single(x => x.Type == "application/pdf");
            var file = await xml.GetFileStreamAsync(document.Value, "jdoe", token);
            // asmith's plans are asked for with jdoe's token, which must fail and return no entity
            // list, because a token works only for its own user.
            var stranger = await xml.GetEntitiesAsync("asmith", token);

            Assert.True(await xml.IsWebServiceAvailableAsync());
            // Exactly plans 759 and 804, in that order.
            Assert.Equal(new[] { "759", "804" }, list.Content.Entities.Select(x => x.Id));
            Assert.Equal(new DateTime(2026, 11, 5, 9, 32, 43), list.Content.Entities[0].UpdatedDate);
            Assert.True(contacts.IsNotificationSection);
            Assert.Equal(EntityViewType.ListView, contacts.Views[0].Type);
            Assert.Contains("E00108", contacts.Items.Select(x => x.NotificationRecipientId));
            // Attachment fields carry an absolute handler URL under the base URL, with the
            // attachment id in the query.
            Assert.Equal(server.BaseUrl + "handlers/attachment.ashx?Id=42", document.Value);
            // Only the first four characters are read: the PDF header.
            Assert.Equal("%PDF", new StreamReader(file.Content).ReadToEnd().Substring(0, 4));
            Assert.False(stranger.IsSuccessful);
            Assert.Null(stranger.Content.Entities);
        }

        [Fact]
        public async Task Notification_ReachesTheRecipientsMessageBox_WithItsReadStatus()
        {
            var token = await SignInAsync("jdoe", "Passw0rd!");
            // jdoe sends one message to two recipient ids; asmith's send below must be refused.
            var sent = await xml.SendNotificationsAsync("jdoe", token, new List<string> { "E00108", "E00176" }, "Fire drill at 3", true, false, false, false);
            var refused = await xml.SendNotificationsAsync("asmith", await SignInAsync("asmith", "Welcome1"), new List<string> { "E00084" }, "Hi", false, true, false, false);
            // The JSON API has its own sign-in, and the key it returns opens the message box.
            var key = (await json.AuthenticateAsync("asmith", "Welcome1")).Content.Key;

            // Single requires the box to contain exactly one folder.
            var folder = (await json.GetMessageBoxAsync(key, 10)).Content.Folders.Single();
            var message = folder.Messages.First();
            await json.SetMessageBoxReadStatusAsync(key, new List<MessageReadStatus> { new MessageReadStatus { MessageId = message.Id, IsRead = true } });
            // The Alerts folder is read again from the server, so the read status is checked where
            // it was stored and not on the returned object.
            var after = (await json.GetMessageFolderAsync(key, MessageFolderType.Alerts)).Content;

            Assert.True(sent.Content.IsSuccess);
            Assert.False(refused.Content.IsSuccess);
            Assert.Equal("Fire drill at 3", message.Text);
            Assert.Contains(message.Id, folder.UnreadMessageIds);
            Assert.DoesNotContain(message.Id, after.UnreadMessageIds);
            Assert.True(after.Messages.First().IsRead);
        }

        [Fact]
        public async Task PasswordChangeAndReset_ChangeWhatSignInAccepts()
        {
            // Each step depends on the one before: after the change only the new password works;
            // the reset then cancels it and issues a password, read back from the server's user
            // record.
            var changed = await xml.ChangePasswordAsync("asmith", "Welcome1", "NewPass1");
            var oldOne = await xml.AuthenticateAsync("asmith", "Welcome1", null, null);
            var newOne = await xml.AuthenticateAsync("asmith", "NewPass1", null, null);
            var reset = await xml.RetrievePasswordAsync("asmith");
            var afterReset = await xml.AuthenticateAsync("asmith", "NewPass1", null, null);
            var issued = await xml.AuthenticateAsync("asmith", server.Site.FindUser("asmith").Password, null, null);

            Assert.True(changed.Content.IsSuccess);
            Assert.False(oldOne.Content.IsSuccess);
            Assert.True(newOne.Content.IsSuccess && newOne.Content.HasOwnPassword);
            Assert.True(reset.Content.IsSuccess);
            Assert.False(afterReset.Content.IsSuccess);
            Assert.True(issued.Content.IsSuccess);
            // HasOwnPassword is true for a password the user chose and false for an issued one.
            Assert.False(issued.Content.HasOwnPassword);
        }

        [Fact]
        public async Task SingleSignOn_AndSignOut_OpenAndEndTheSession()
        {
            // Redirects are off so the Location header of the handler's reply can be checked.
            using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            var page = await browser.GetAsync(server.BaseUrl + "mobile/app.ashx?SsoXamarinToken=0123456789abcdef0123456789abcdef");
            var sso = await xml.AuthenticateSsoAsync("0123456789abcdef0123456789abcdef", null, null);
            // A second use of the same SSO token must fail, so the token works once.
            var again = await xml.AuthenticateSsoAsync("0123456789abcdef0123456789abcdef", null, null);
            var signOut = await xml.SignOutAsync("sso.user", sso.Content.Token, null);
            // After sign-out the same token can no longer list plans.
            var afterSignOut = await xml.GetEntitiesAsync("sso.user", sso.Content.Token);

            Assert.Equal(server.BaseUrl + "mobile?SsoXamarinToken=0123456789abcdef0123456789abcdef&Successful=Successful", page.Headers.Location.ToString());
            Assert.True(sso.Content.IsSuccess);
            Assert.Equal("sso.user", sso.Content.Username);
            Assert.False(again.Content.IsSuccess);
            Assert.True(signOut.Content.IsSuccess);
            Assert.False(afterSignOut.IsSuccessful);
        }

        private class TestSettingsService : ISettingsService
        {
            /// <summary>
            /// Every instance gets a new AppInstanceId; only the base URL comes from the caller.
            /// </summary>
            public TestSettingsService(string baseUrl) => AppSettings = new AppSettings { BaseUrl = baseUrl, AppInstanceId = Guid.NewGuid().ToString() };
            public event EventHandler<SettingsServiceAppSettingsResetEventArgs> AppSettingsReset;
            public IAppConfiguration AppConfiguration { get; } = new AppConfiguration();
            public IObservableManagedAppConfig ManagedAppConfig => null;
            public IAppSettings AppSettings { get; }
            public Task InitializeAsync() => Task.CompletedTask;
            /// <summary>
            /// Saving and resetting do nothing and report success.
            /// </summary>
            public Task<bool> SaveAppSettingsAsync() => Task.FromResult(true);
            public Task<bool> ResetAppSettingsAsync() => Task.FromResult(true);
        }

        /// <summary>
        /// Fixed device details: en-GB culture, Android, a 400 by 800 screen and the temp folder as
        /// storage root.
        /// </summary>
        private class TestDeviceInformationService : IDeviceInformationService
        {
            public event EventHandler<DeviceInformationServiceOrientationChangedEventArgs> OrientationChanged;
            public event EventHandler<DeviceInformationServiceSizeChangedEventArgs> SizeChanged;
            public event EventHandler<DeviceInformationServiceSoftInputVisibilityChangedEventArgs> SoftInputVisibilityChanged;
            public string BuildDate => "2026-12-01";
            public string BuildVersion => "7.11.0.0";
            public string CodeBaseVersion => "7.11.0.0";
            public string Copyright => null;
            public CultureInfo CurrentCultureInfo => new CultureInfo("en-GB");
            public string Description => null;
            public bool IsAppStoreBuild => false;
            public bool IsDebugBuild => true;
            public string OperatingSystemVersion => "14";
            public PlatformType PlatformType => PlatformType.Android;
            public double ScreenHeight => 800;
            public ScreenOrientation ScreenOrientation => default;
            public double ScreenScaleFactor => 1;
            public double ScreenWidth => 400;
            public string StorageRootPath => Path.GetTempPath();
        }
    }
}
