/*
 * Builds a Unity container of the shared services against a local SiteServer and checks
 * authentication and data-loading failure paths through it. SharedServicesSetup starts the server
 * in InitializeAsync, before any test body runs. Each test then calls StartAsync, which points
 * XDG_DATA_HOME at a per-instance temp folder, registers Fake proxies for the platform interfaces
 * and singletons for the rest, and initializes storage, app state and settings in that order. Fake
 * sends every proxied call to a recorder, so tests read popups.Calls to see which alert text was
 * raised. DisposeAsync releases the container, the server and the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;
using CalreMex.EvneRo.Forms.Services;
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
using CalreMex.EvneRo.Services.Serializers;
using CalreMex.EvneRo.Services.Settings;
using CalreMex.EvneRo.Services.Storage;
using CalreMex.EvneRo.Services.UserInteraction;
using CalreMex.EvneRo.Stubs.Server;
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
    /// The shared services with their real dependencies and the real view descriptor factory, registered as
    /// ServiceLocator registers them (platform services are recording fakes), against stubs/Server on 127.0.0.1.
    /// </summary>
    public abstract class SharedServicesSetup : IAsyncLifetime
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets its own folder under the
        /// temp path; DisposeAsync deletes it recursively if it was created.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "shared-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Recorder behind IPopupAlertService; tests look for localized captions and messages in
        /// its Calls.
        /// </summary>
        protected readonly Fake popups = new Fake();
        /// <summary>
        /// Set in InitializeAsync; a test may dispose it early and set it to null, which
        /// DisposeAsync checks for.
        /// </summary>
        protected SiteServer server;
        protected IUnityContainer container;

        protected IAuthenticationService Auth => container.Resolve<IAuthenticationService>();

        protected IAppSettings Settings => container.Resolve<ISettingsService>().AppSettings;

        /// <summary>
        /// Because the server exists before the test body runs, a test can change
        /// server.Site.Settings (for example UseJsonApi) before calling StartAsync.
        /// </summary>
        public async Task InitializeAsync() => server = await SiteServer.StartAsync();

        public async Task DisposeAsync()
        {
            // Null-conditional because a test that never calls StartAsync leaves the container
            // null.
            container?.Dispose();
            if (server != null) await server.DisposeAsync();
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>
        /// A null navigation gets a recording Fake, and a null managedAppConfig gets an empty
        /// ManagedAppConfig.
        /// </summary>
        protected async Task StartAsync(INavigationService navigation = null, ManagedAppConfig managedAppConfig = null)
        {
            // This has to run before the first Resolve of the storage services below, which read
            // the data folder location from this variable.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
            var c = container = new UnityContainer();
            c.RegisterInstance<ILoggingService>(Logger.Current);
            // Keys are getter names such as get_PlatformType, because DispatchProxy receives a
            // property read as a call to its get_ method.
            c.RegisterInstance(Fake.Of<IPlatformInformationService>(new Fake(), ("get_CurrentCultureInfo", new CultureInfo("en-GB")),
                ("get_ExecutingAssembly", typeof(CommunicationService).Assembly), ("get_OperatingSystemVersion", "14"), ("get_PlatformType", PlatformType.Android)));
            c.RegisterInstance(Fake.Of<IManagedAppConfigService>(new Fake(), ("get_Configuration", managedAppConfig ?? new ManagedAppConfig())));
            // Always reports online, so an offline case has to stop the server instead of changing
            // this flag.
            c.RegisterInstance(Fake.Of<INetworkInformationService>(new Fake(), ("get_IsOnline", true)));
            // popups is the recorder here, so every alert call is listed in popups.Calls.
            c.RegisterInstance(Fake.Of<IPopupAlertService>(popups));
            c.RegisterInstance(navigation ?? Fake.Of<INavigationService>(new Fake()));
            c.RegisterInstance(Fake.Of<IDispatcherService>(new Fake()));
            c.RegisterInstance(Fake.Of<IPopupMenuService>(new Fake()));
            c.RegisterInstance(Fake.Of<IPlatformTaskService>(new Fake()));
            c.RegisterInstance(Fake.Of<IBiometricAuthenticationService>(new Fake()));
            c.RegisterInstance(Fake.Of<IPushNotificationService>(new Fake()));

            // ContainerControlledLifetimeManager keeps one instance per container, so each access
            // to Auth or Settings resolves the same object and the services share its state.
            void Single<TFrom, TTo>() where TTo : TFrom => c.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
            Single<IViewDescriptorFactory, ViewDescriptorFactory>();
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
            Single<ISettingsService, SettingsService>();
            Single<IXmlHttpClient, XmlHttpClient>();
            Single<ICommunicationService, CommunicationService>();
            Single<IDataStorageService, DataStorageService>();
            Single<IDataTransformationService, DataTransformationService>();
            Single<IDataService, DataService>();
            Single<IAuthenticationService, AuthenticationService>();
            Single<IEntityActionService, EntityActionService>();
            Single<IDocumentHandlingService, DocumentHandlingService>();
            Single<IAnalyticsService, AnalyticsService>();
            Single<IMessagingService, MessagingService>();
            Single<IDeepLinkService, DeepLinkService>();

            // The start-up steps of ServiceLocator.InitializeAsync that these services need.
            await c.Resolve<IStorageService>().CreateFolderAsync(c.Resolve<IStorageNamingService>().GetPath(StorageFolder.Data));
            // Runs after the data folder is created and before settings are initialized; the
            // services above need all three steps done before first use.
            await c.Resolve<IAppStateService>().InitializeAsync(true);
            await c.Resolve<ISettingsService>().InitializeAsync();
        }

        /// <summary>
        /// Records each call as "Method:arg|arg", runs Action arguments (a dispatcher runs them on
        /// the spot) and answers with a set value or the type's default (a completed task).
        /// </summary>
        public class Fake : DispatchProxy
        {
            /// <summary>
            /// Lives on the recorder, so several proxies built with the same recorder append to one
            /// list.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            private readonly Dictionary<string, object> returns = new Dictionary<string, object>();

            /// <summary>
            /// Return values are stored on the recorder rather than on the proxy, so a later Of
            /// call with the same recorder overwrites any member it names again.
            /// </summary>
            public static T Of<T>(Fake recorder, params (string Member, object Value)[] values)
            {
                // Create requires T to be an interface; the cast goes through object because the
                // proxy is typed as T.
                var proxy = Create<T, Fake>();
                var fake = (Fake)(object)proxy;
                foreach (var (member, value) in values) recorder.returns[member] = value;
                fake.Target = recorder;
                return proxy;
            }

            private Fake Target { get; set; }

            /// <summary>
            /// Records the call, runs any Action arguments, then returns a configured value or a
            /// default built from the return type.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                // For example Show("Title", "Msg") is stored as "Show:Title|Msg", and a call with
                // no arguments as just its name; the lock guards the list against concurrent
                // callers.
                lock (Target.Calls) Target.Calls.Add(method.Name + (args.Length > 0 ? ":" + string.Join("|", args) : string.Empty));
                // Actions run synchronously before returning, so work handed to the dispatcher is
                // done by the time the call ends.
                foreach (var action in args.OfType<Action>()) action();
                // Values are keyed by method name only, so overloads with the same name share one
                // configured value.
                if (Target.returns.TryGetValue(method.Name, out var value)) return value;

                var type = method.ReturnType;
                // A plain Task is returned already completed, so awaiting callers continue at
                // once.
                if (type == typeof(Task)) return Task.CompletedTask;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
                {
                    // Task<T> gets Task.FromResult with default(T): for example Task<bool>
                    // completes with false and a reference type completes with null.
                    var result = type.GetGenericArguments()[0];
                    return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                        .Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
                }

                // Value types get their default, while void and reference types get null.
                return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
        }
    }

    /// <summary>The authentication rules and error paths that the job tests do not reach.</summary>
    [Collection(nameof(SharedServicesTests))]
    public class SharedServicesTests : SharedServicesSetup
    {
        [Fact]
        public async Task ConnectToSite_EndsTheUrlWithASlash_AndRefusesAMalformedOne()
        {
            await StartAsync();
            // A scheme with no host is refused, and BaseUrl stays unset.
            Assert.False(await Auth.ConnectToSiteAsync("http://", false));
            Assert.Null(Settings.BaseUrl);
            // The trimmed URL is accepted and stored with its trailing slash restored, matching
            // server.BaseUrl.
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl.TrimEnd('/'), false));
            Assert.Equal(server.BaseUrl, Settings.BaseUrl);
        }

        [Fact]
        public async Task SignIn_BlankPasswordUnfinishedSsoTokenAndRecoveryForAnUnknownUser_Fail()
        {
            server.Site.Settings.UseJsonApi = true;
            await StartAsync();
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            // A whitespace-only password fails and raises the credentials-required alert.
            Assert.False(await Auth.AuthenticateInternallyAsync("jdoe", " "));
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_UserCredentialsRequiredCaption));
            // A random token that the server never issued is refused with the external sign-in
            // error.
            Assert.False(await Auth.AuthenticateExternallyAsync(Guid.NewGuid().ToString("N")));
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.ExternalSignInView_SignInErrorMessage));
            Assert.False(await Auth.ResetPasswordAsync("nobody"));
            Assert.False(Auth.IsAuthenticated);
        }

        [Fact]
        public async Task LoadData_AChangedPlanThatFailsToDownload_IsFetchedOnTheNextRefresh()
        {
            server.Site.Settings.UseJsonApi = true;
            await StartAsync();
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));
            var data = container.Resolve<IDataService>();
            await data.CheckNewDataAsync();

            // Plan 804 is renamed and touched so the next check sees a change, but clearing its
            // DataItem makes that download fail and show the data-loading error.
            var plan = server.Site.FindPlan("804");
            var item = plan.DataItem;
            plan.Name += " 2";
            server.Site.Touch(plan);
            plan.DataItem = null;
            await data.CheckNewDataAsync();
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_DataLoadingErrorCaption));

            // With the item restored, the next check fetches the plan again, and the home item (Id
            // -1) lists it under its new name.
            plan.DataItem = item;
            await data.CheckNewDataAsync();
            var home = await data.GetDataItemForPathAsync(new DataItemPath { new DataItemRef { Id = -1 } });
            Assert.Contains(home.Items, x => x.Name == plan.Name);
        }

        [Fact]
        public async Task SignInOffline_OnlyTheStoredUserInAnyCase_AndItCannotChangeThePassword()
        {
            await StartAsync();
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));
            // Locks the session after one online sign-in, so the user's credentials are stored for
            // an offline sign-in.
            await Auth.LockSessionAsync();

            await server.DisposeAsync();
            // Cleared so that DisposeAsync does not dispose the server a second time.
            server = null;
            Assert.False(await Auth.AuthenticateInternallyAsync("asmith", "Welcome1"));
            // Another user is refused offline, while the stored user signs in even with the name
            // typed in upper case.
            Assert.True(await Auth.AuthenticateInternallyAsync("JDOE", "Passw0rd!"));
            // Changing the password offline fails and asks for an online sign-in.
            Assert.False(await Auth.ChangePasswordAsync("Passw0rd!", "NewPass9", "NewPass9", false));
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_OnlineSignInRequiredCaption));
        }
    }
}
