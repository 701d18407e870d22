using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;
using CalreMex.EvneRo.Localization;
using CalreMex.EvneRo.Services.Analytics;
using CalreMex.EvneRo.Services.Application;
using CalreMex.EvneRo.Services.Authentication;
using CalreMex.EvneRo.Services.Communication;
using CalreMex.EvneRo.Services.Cryptography;
using CalreMex.EvneRo.Services.Data;
using CalreMex.EvneRo.Services.DateTime;
using CalreMex.EvneRo.Services.DeepLink;
using CalreMex.EvneRo.Services.DeviceInformation;
using CalreMex.EvneRo.Services.EntityAction;
using CalreMex.EvneRo.Services.Messaging;
using CalreMex.EvneRo.Services.PushNotifications;
using CalreMex.EvneRo.Services.Security;
using CalreMex.EvneRo.Services.Serializers;
using CalreMex.EvneRo.Services.Settings;
using CalreMex.EvneRo.Services.Storage;
using CalreMex.EvneRo.Services.UserActivity;
using CalreMex.EvneRo.Services.UserInteraction;
using CalreMex.EvneRo.Stubs.Server;
using Newtonsoft.Json.Linq;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>
    /// Runs alone: the storage stand-in finds its folder through XDG_DATA_HOME, which is process-wide.
    /// </summary>
    [CollectionDefinition(nameof(SharedServicesTests), DisableParallelization = true)]
    public class SharedServicesCollection
    {
    }

    /// <summary>
    /// The shared services with their real dependencies, registered as ServiceLocator registers them
    /// (platform and Forms services are recording fakes), against stubs/Server on 127.0.0.1.
    /// </summary>
    [Collection(nameof(SharedServicesTests))]
    public class SharedServicesTests : IAsyncLifetime
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "shared-" + Guid.NewGuid().ToString("N"));
        private readonly Fake popups = new Fake();
        private readonly Fake navigation = new Fake();
        private SiteServer server;
        private IUnityContainer container;

        private IAuthenticationService Auth => container.Resolve<IAuthenticationService>();

        private IAppSettings Settings => container.Resolve<ISettingsService>().AppSettings;

        public Task InitializeAsync() => Task.CompletedTask;

        public async Task DisposeAsync()
        {
            container?.Dispose();
            if (server != null) await server.DisposeAsync();
            Directory.Delete(root, true);
        }

        [Fact]
        public async Task JsonSite_ConnectSignInReadPlansNotifyAndSignOut()
        {
            await StartAsync(true);
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl.TrimEnd('/'), false));
            Assert.Equal(server.BaseUrl, Settings.BaseUrl);
            Assert.True(Settings.UseJsonApi);

            Assert.False(await Auth.AuthenticateInternallyAsync("jdoe", "wrong"));
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.AuthenticationService_InvalidCredentialsMessage));
            bool? status = null;
            Auth.StatusChanged += (s, e) => status = e.IsAuthenticated;
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));
            Assert.True(Auth.IsAuthenticated && status == true);
            Assert.True(Settings.HasOwnPassword && Settings.CanSendSmsNotifications);

            var attachment = await ReadPlansAsync("Finance", "IT Disaster Recovery");
            Assert.StartsWith("%PDF", attachment);

            Assert.True(await container.Resolve<IEntityActionService>().NotifyUsersAsync(new[] { "E00084" }, "Call-out test", true, false, false, false, false, null));
            var box = await container.Resolve<IMessagingService>().GetMessageBoxAsync(true);
            Assert.Contains(box.Folders.Single().Messages, x => x.Text == "Call-out test" && !x.IsRead);

            await Auth.SignOutAsync();
            Assert.False(Auth.IsAuthenticated);
            Assert.Null(Settings.AuthSessionKey);
            Assert.Empty(server.Site.Sessions);
        }

        [Fact]
        public async Task XmlSite_ConnectSignInReadPlansAndSignOut()
        {
            await StartAsync(false);
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.False(Settings.UseJsonApi);

            Assert.False(await Auth.AuthenticateInternallyAsync("jdoe", "wrong"));
            Assert.Contains(popups.Calls, x => x.Contains("The user name or password is incorrect."));
            Assert.False(await Auth.AuthenticateInternallyAsync("jdoe", " "));
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_UserCredentialsRequiredCaption));

            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));
            Assert.StartsWith("%PDF", await ReadPlansAsync("Finance", "IT Disaster Recovery"));

            await Auth.SignOutAsync();
            Assert.Empty(server.Site.Sessions);
        }

        [Fact]
        public async Task ConnectToSite_FailsForUnreachableOrMalformedUrl()
        {
            await StartAsync(true);
            Assert.False(await Auth.ConnectToSiteAsync("http://127.0.0.1:1/", false));
            Assert.False(await Auth.ConnectToSiteAsync("http://", false));
            Assert.Null(Settings.BaseUrl);
        }

        [Fact]
        public async Task ExternalSignIn_NeedsTheTokenTheSsoPageCompleted()
        {
            await StartAsync(true);
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            var token = Guid.NewGuid().ToString("N");
            Assert.False(await Auth.AuthenticateExternallyAsync(token));
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.ExternalSignInView_SignInErrorMessage));

            using (var browser = new HttpClient())
            {
                (await browser.GetAsync(server.BaseUrl + "mobile/app.ashx?SsoXamarinToken=" + token)).EnsureSuccessStatusCode();
            }

            Assert.True(await Auth.AuthenticateExternallyAsync(token));
            Assert.Equal("sso.user", Settings.Username);
        }

        [Fact]
        public async Task Password_SetResetAndChange()
        {
            await StartAsync(true);
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("asmith", "Welcome1"));
            Assert.False(Settings.HasOwnPassword);

            Assert.False(await Auth.ChangePasswordAsync("Welcome1", "NewPass9", "NewPass8", true));
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.AuthenticationService_PasswordsDontMatchMessage));
            Assert.True(await Auth.ChangePasswordAsync("Welcome1", "NewPass9", "NewPass9", true));
            Assert.True(Settings.HasOwnPassword);
            Assert.Equal("NewPass9", server.Site.FindUser("asmith").Password);

            await Auth.SignOutAsync();
            Assert.True(await Auth.ResetPasswordAsync("asmith"));
            var mailed = server.Site.Mail.Last().Split(' ').Last();
            Assert.True(await Auth.AuthenticateInternallyAsync("asmith", mailed));
            Assert.False(Settings.HasOwnPassword);

            Assert.False(await Auth.ChangePasswordAsync("not it", "Another9", "Another9", false));
            Assert.Contains(popups.Calls, x => x.Contains("The current password is incorrect."));
            Assert.False(await Auth.ResetPasswordAsync("nobody"));
        }

        [Fact]
        public async Task SignIn_OfflineAgainstStoredCredentials_WhenSiteUnreachable()
        {
            await StartAsync(false);
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));
            await Auth.LockSessionAsync();
            Assert.False(Auth.IsAuthenticated);

            await server.DisposeAsync();
            server = null;
            Assert.False(await Auth.AuthenticateInternallyAsync("jdoe", "wrong"));
            Assert.False(await Auth.AuthenticateInternallyAsync("asmith", "Welcome1"));
            Assert.True(await Auth.AuthenticateInternallyAsync("JDOE", "Passw0rd!"));

            Assert.False(await Auth.ChangePasswordAsync("Passw0rd!", "NewPass9", "NewPass9", false));
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_OnlineSignInRequiredCaption));
        }

        [Fact]
        public async Task Session_LocksAfterInactivity()
        {
            await StartAsync(true);
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));

            Settings.UserInactivityTimeout = 0.01;
            container.Resolve<IUserActivityService>().RegisterActivity();
            Assert.True(Auth.IsAuthenticated);
            bool IsShowingSignIn() { lock (navigation.Calls) return navigation.Calls.Any(x => x.StartsWith("NavigateAndClearAsync")); }
            for (var i = 0; i < 50 && !IsShowingSignIn(); i++) await Task.Delay(100);

            Assert.True(IsShowingSignIn());
            Assert.False(Auth.IsAuthenticated);
            Assert.NotNull(Settings.AuthSessionKey);
        }

        /// <summary>
        /// Reads the plans through DataService, then stores the first attachment found in them and
        /// returns its text.
        /// </summary>
        private async Task<string> ReadPlansAsync(params string[] planNames)
        {
            var dataService = container.Resolve<IDataService>();
            var rootItem = await dataService.GetDataItemForPathAsync(new DataItemPath(null, new DataItemRef { Id = -1, Type = DataItemType.Root }));
            Assert.Equal(planNames, rootItem.Items.Select(x => x.Name).OrderBy(x => x));

            IEnumerable<DataItem> Flatten(DataItem x) => new[] { x }.Concat((x.Items ?? new List<DataItem>()).SelectMany(Flatten));
            var url = rootItem.Items.SelectMany(Flatten).SelectMany(x => x.Fields ?? new List<DataField>()).First(x => x.Value?.Contains("Id=42") == true).Value;
            var document = new OfflineDocument { MimeType = "application/pdf", Url = url };
            Assert.True(await dataService.SaveOfflineDocumentAsync(document, CancellationToken.None));
            return File.ReadAllText(container.Resolve<IStorageNamingService>().GetOfflineDocumentPath(document));
        }

        private async Task StartAsync(bool useJsonApi)
        {
            Directory.CreateDirectory(root);
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            data["Site"]["UseJsonApi"] = useJsonApi;
            var dataFile = Path.Combine(root, "data.json");
            File.WriteAllText(dataFile, data.ToString());
            server = await SiteServer.StartAsync("http://127.0.0.1:0", dataFile);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);

            var c = new UnityContainer();
            container = c;
            c.RegisterInstance<ILoggingService>(Logger.Current);
            c.RegisterInstance(Fake.Of<IPlatformInformationService>(new Fake(), ("get_CurrentCultureInfo", new CultureInfo("en-GB")),
                ("get_ExecutingAssembly", typeof(CommunicationService).Assembly), ("get_OperatingSystemVersion", "14"), ("get_PlatformType", PlatformType.Android)));
            c.RegisterInstance(Fake.Of<IManagedAppConfigService>(new Fake(), ("get_Configuration", new ManagedAppConfig())));
            c.RegisterInstance(Fake.Of<INetworkInformationService>(new Fake(), ("get_IsOnline", true)));
            c.RegisterInstance(Fake.Of<IPopupAlertService>(popups));
            c.RegisterInstance(Fake.Of<INavigationService>(navigation));
            c.RegisterInstance(Fake.Of<IDispatcherService>(new Fake()));
            c.RegisterInstance(Fake.Of<IViewDescriptorFactory>(new Fake()));
            c.RegisterInstance(Fake.Of<IPopupMenuService>(new Fake()));
            c.RegisterInstance(Fake.Of<IPlatformTaskService>(new Fake()));
            c.RegisterInstance(Fake.Of<IBiometricAuthenticationService>(new Fake()));
            c.RegisterInstance(Fake.Of<IPushNotificationService>(new Fake()));

            void Single<TFrom, TTo>() where TTo : TFrom => c.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
            Single<IDateTimeService, DateTimeService>();
            Single<IAppLifetimeService, AppLifetimeService>();
            Single<IDeviceInformationService, DeviceInformationService>();
            Single<IAppStateService, DefaultAppStateService>();
            Single<IStorageService, StorageService>();
            Single<IStorageNamingService, StorageNamingService>();
            Single<IStorageAccessService, StorageAccessService>();
            Single<IJsonSerializer, JsonSerializer>();
            Single<IXmlSerializer, XmlSerializer>();
            Single<ICryptographyService, CryptographyService>();
            Single<IUserInteractionService, UserInteractionService>();
            Single<IUserActivityService, UserActivityService>();
            Single<ISettingsService, SettingsService>();
            Single<IXmlHttpClient, XmlHttpClient>();
            Single<ICommunicationService, CommunicationService>();
            Single<IDataStorageService, DataStorageService>();
            Single<IPushNotificationHandlingService, PushNotificationHandlingService>();
            Single<IDataTransformationService, DataTransformationService>();
            Single<IDataService, DataService>();
            Single<IAuthenticationService, AuthenticationService>();
            Single<ISessionTimeoutService, SessionTimeoutService>();
            Single<ISecurityService, SecurityService>();
            Single<IEntityActionService, EntityActionService>();
            Single<IDocumentHandlingService, DocumentHandlingService>();
            Single<IAnalyticsService, AnalyticsService>();
            Single<IMessagingService, MessagingService>();
            Single<IDeepLinkService, DeepLinkService>();

            // The start-up steps of ServiceLocator.InitializeAsync that these services need.
            var naming = c.Resolve<IStorageNamingService>();
            await c.Resolve<IStorageService>().CreateFolderAsync(naming.GetPath(StorageFolder.Data));
            await c.Resolve<IAppStateService>().InitializeAsync(true);
            await c.Resolve<ISettingsService>().InitializeAsync();
            c.Resolve<ISessionTimeoutService>();
            c.Resolve<IPushNotificationHandlingService>();
        }

        /// <summary>
        /// Records each call as "Method:arg|arg", runs Action arguments (a dispatcher runs them on
        /// the spot) and answers with a set value or the type's default (a completed task).
        /// </summary>
        public class Fake : DispatchProxy
        {
            public readonly List<string> Calls = new List<string>();
            private readonly Dictionary<string, object> returns = new Dictionary<string, object>();

            public static T Of<T>(Fake recorder, params (string Member, object Value)[] values)
            {
                var proxy = Create<T, Fake>();
                var fake = (Fake)(object)proxy;
                foreach (var (member, value) in values) recorder.returns[member] = value;
                fake.Target = recorder;
                return proxy;
            }

            private Fake Target { get; set; }

            protected override object Invoke(MethodInfo method, object[] args)
            {
                lock (Target.Calls) Target.Calls.Add(method.Name + (args.Length > 0 ? ":" + string.Join("|", args) : string.Empty));
                foreach (var action in args.OfType<Action>()) action();
                if (Target.returns.TryGetValue(method.Name, out var value)) return value;

                var type = method.ReturnType;
                if (type == typeof(Task)) return Task.CompletedTask;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                {
                    var result = type.GetGenericArguments()[0];
                    return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                        .Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
                }

                return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
