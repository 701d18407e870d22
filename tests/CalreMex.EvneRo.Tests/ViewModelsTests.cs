using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;
using CalreMex.EvneRo.Forms.Services;
using CalreMex.EvneRo.Forms.Views;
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
using CalreMex.EvneRo.ViewModels;
using Unity;
using Unity.Lifetime;
using Xunit;
using Fake = CalreMex.EvneRo.Tests.SharedServicesTests.Fake;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>
    /// The view models resolved as BaseView resolves them, over the real shared services and view
    /// descriptor factory, against stubs/Server on 127.0.0.1. Platform services are recording fakes;
    /// navigation records the views asked for. Runs in the SharedServicesTests collection (XDG_DATA_HOME).
    /// </summary>
    [Collection(nameof(SharedServicesTests))]
    public class ViewModelsTests : IAsyncLifetime
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "viewmodels-" + Guid.NewGuid().ToString("N"));
        private readonly Fake popups = new Fake();
        private readonly Navigation navigation = new Navigation();
        private SiteServer server;
        private IUnityContainer container;

        private IAuthenticationService Auth => container.Resolve<IAuthenticationService>();

        private IAppSettings Settings => container.Resolve<ISettingsService>().AppSettings;

        private Type LastView => navigation.Shown.Last().View.ViewType;

        public async Task InitializeAsync() => server = await SiteServer.StartAsync();

        public async Task DisposeAsync()
        {
            container?.Dispose();
            if (server != null) await server.DisposeAsync();
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        [Fact]
        public async Task SiteUrl_GoodAddressLeadsToSignIn_EmptyCannotConnect_BadOneShowsTheSiteUrlError()
        {
            await StartAsync();
            var viewModel = container.Resolve<SiteUrlViewModel>();
            Assert.False(viewModel.ConnectCommand.CanExecute(null));

            viewModel.Url = "http://127.0.0.1:1/";
            await RunAsync(viewModel.ConnectCommand, viewModel.BusyViewModel);
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_SiteUrlErrorCaption));
            Assert.Empty(navigation.Shown);

            viewModel.Url = server.BaseUrl;
            await RunAsync(viewModel.ConnectCommand, viewModel.BusyViewModel);
            Assert.Equal(("RedirectAsync", typeof(SignInView)), (navigation.Shown.Single().Method, LastView));
        }

        [Fact]
        public async Task SignIn_WrongPasswordStays_GoodOneOpensHome_UserWithoutOwnPasswordIsSentToSetOne()
        {
            await StartAsync();
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            var viewModel = container.Resolve<SignInViewModel>();
            Assert.False(viewModel.SignInCommand.CanExecute(null));

            viewModel.Username = "jdoe";
            viewModel.Password = "wrong";
            await RunAsync(viewModel.SignInCommand, viewModel.BusyViewModel);
            Assert.False(Auth.IsAuthenticated);
            Assert.Empty(navigation.Shown);

            viewModel.Password = "Passw0rd!";
            await RunAsync(viewModel.SignInCommand, viewModel.BusyViewModel);
            Assert.Equal(("RedirectAsync", typeof(HomeView)), (navigation.Shown.Single().Method, LastView));

            await Auth.SignOutAsync();
            viewModel.Username = "asmith";
            viewModel.Password = "Welcome1";
            await RunAsync(viewModel.SignInCommand, viewModel.BusyViewModel);
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_SetNewPasswordCaption));
            Assert.Equal(typeof(PasswordSetView), LastView);
            Assert.Equal("Welcome1", ((PasswordSetViewArgs)navigation.Shown.Last().View.ViewArgs).OldPassword);
            Assert.Null(viewModel.Password);
        }

        [Fact]
        public async Task SignIn_OnAPrivacyNoticeSite_DeclinedConsentStopsBeforeSigningIn()
        {
            server.Site.Settings.IsGdprEnabled = true;
            await StartAsync();
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            var viewModel = container.Resolve<SignInViewModel>();
            viewModel.Username = "jdoe";
            viewModel.Password = "Passw0rd!";

            await RunAsync(viewModel.SignInCommand, viewModel.BusyViewModel);
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_PrivacyNoticeNotAcceptedCaption));
            Assert.False(Auth.IsAuthenticated);

            Fake.Of<IPopupAlertService>(popups, ("DisplayOkCancelPopupAlertAsync", Task.FromResult(true)));
            await RunAsync(viewModel.SignInCommand, viewModel.BusyViewModel);
            Assert.Equal(typeof(HomeView), LastView);
        }

        [Fact]
        public async Task ExternalSignIn_HidesTheBrowserWhilePagesLoad_AndSignsInAtTheSsoPagesExit()
        {
            server.Site.Settings.IsSsoEnabled = true;
            await StartAsync();
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            var viewModel = container.Resolve<ExternalSignInViewModel>();
            viewModel.OnWebViewNavigatedCommand.Execute(viewModel.StartUrl);
            Assert.False(viewModel.BusyViewModel.IsLoading);

            viewModel.OnWebViewNavigatingCommand.Execute(viewModel.StartUrl);
            Assert.True(viewModel.BusyViewModel.IsLoading);
            using (var browser = new HttpClient())
            {
                viewModel.OnWebViewNavigatedCommand.Execute((await browser.GetAsync(viewModel.StartUrl)).RequestMessage.RequestUri.ToString());
            }

            await WaitAsync(() => navigation.Shown.Any());
            Assert.Equal(("RedirectAsync", typeof(HomeView)), (navigation.Shown.Single().Method, LastView));
            Assert.Equal("sso.user", Settings.Username);
        }

        [Fact]
        public async Task Home_ListsTheServersPlans_OpensATappedOneAndScheduledNotifications_ReloadsOnRefresh()
        {
            // Only a JSON site keeps the notification history that a scheduled tap opens.
            server.Site.Settings.UseJsonApi = true;
            await SignInAsync();
            container.Resolve<IDeepLinkService>().IsScheduledToOpenNotifications = true;
            var viewModel = container.Resolve<HomeViewModel>();

            await viewModel.InitializeAsync(new ViewArgs());
            Assert.Equal(new[] { "Finance", "IT Disaster Recovery" }, viewModel.Items.Select(x => x.Name).OrderBy(x => x));
            Assert.Equal(LoadingStatus.DataAvailable, viewModel.BusyViewModel.LoadingStatus);
            Assert.Equal(typeof(MessageFolderView), LastView);
            Assert.False(container.Resolve<IDeepLinkService>().IsScheduledToOpenNotifications);

            var plan = viewModel.Items.First();
            viewModel.ItemSelectedCommand.Execute(plan);
            await WaitAsync(() => navigation.Shown.Count == 2);
            var path = ((DataItemViewArgs)navigation.Shown.Last().View.ViewArgs).DataItemPath;
            Assert.Equal(new[] { -1, plan.Id }, path.Select(x => x.Id));
            Assert.Equal(typeof(DataItemListView), LastView);

            var serverPlan = server.Site.Data.Plans.First(x => x.Name == "Finance");
            serverPlan.Name = "Finance and Payroll";
            server.Site.Touch(serverPlan);
            viewModel.RefreshViewModel.RefreshCommand.Execute(null);
            await WaitAsync(() => viewModel.Items.Any(x => x.Name == "Finance and Payroll"));
            Assert.Contains(viewModel.Items, x => x.Name == "Finance and Payroll");
        }

        [Fact]
        public async Task Menu_FollowsSignIn_CarriesTheUnreadBadge_AndSignsOutOnlyAfterConfirmation()
        {
            server.Site.Settings.UseJsonApi = true;
            await StartAsync();
            var menu = container.Resolve<MenuViewModel>();
            Assert.Equal(new[] { LocalizedResources.View_SettingsMenuLabel, LocalizedResources.View_SupportMenuLabel }, menu.MenuItems.Select(x => x.Name));

            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));
            Assert.Equal(new[] { IconType.Envelope, IconType.Settings, IconType.Support, IconType.Logout }, menu.MenuItems.Select(x => x.IconType));

            await container.Resolve<IMessagingService>().GetMessageBoxAsync(true);
            Assert.True(menu.BadgeNumber > 0);
            Assert.Equal(menu.BadgeNumber, menu.MenuItems[0].BadgeNumber);

            menu.IsMenuPresented = true;
            menu.MenuItemSelectedCommand.Execute(menu.MenuItems.Last());
            Assert.False(menu.IsMenuPresented);
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_SignOutCaption));
            Assert.True(Auth.IsAuthenticated);

            Fake.Of<IPopupAlertService>(popups, ("DisplayOkCancelPopupAlertAsync", Task.FromResult(true)));
            menu.MenuItemSelectedCommand.Execute(menu.MenuItems.Last());
            await WaitAsync(() => navigation.Shown.Any());
            Assert.Equal(("NavigateAndClearAsync", typeof(SignInView)), (navigation.Shown.Single().Method, LastView));
            Assert.False(Auth.IsAuthenticated);
            Assert.Equal(2, menu.MenuItems.Count);
        }

        [Fact]
        public async Task MdmConnect_ClearsTheOldSiteAndConnectsToTheManagedOne_UnreachableCanBeTriedAgain()
        {
            await StartAsync(new ManagedAppConfig { IsMdmEnabled = true, ServerUrl = server.BaseUrl });
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));
            var viewModel = container.Resolve<MdmConnectViewModel>();

            await viewModel.InitializeAsync(new ViewArgs());
            Assert.Equal(LocalizedResources.MdmConnectView_ConnectedToMessage, viewModel.Status);
            Assert.True(Settings.IsMdmProvisionedBaseUrl);
            Assert.Null(Settings.Username);
            Assert.Equal(("RedirectAsync", typeof(SignInView)), (navigation.Shown.Single().Method, LastView));

            await server.DisposeAsync();
            server = null;
            await RunAsync(viewModel.TryAgainCommand, viewModel.BusyViewModel);
            Assert.Equal(LocalizedResources.MdmConnectView_UnableToConnectAtMessage, viewModel.Status);
            Assert.True(viewModel.TryAgainCommand.CanExecute(null));
            Assert.Single(navigation.Shown);
        }

        private async Task SignInAsync()
        {
            await StartAsync();
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));
        }

        private static async Task RunAsync(ICommand command, BusyViewModel busyViewModel)
        {
            command.Execute(null);
            await WaitAsync(() => !busyViewModel.IsLoading);
        }

        private static async Task WaitAsync(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++) await Task.Delay(100);
        }

        private async Task StartAsync(ManagedAppConfig managedAppConfig = null)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
            var c = container = new UnityContainer();
            c.RegisterInstance<ILoggingService>(Logger.Current);
            c.RegisterInstance(Fake.Of<IPlatformInformationService>(new Fake(), ("get_CurrentCultureInfo", new CultureInfo("en-GB")),
                ("get_ExecutingAssembly", typeof(CommunicationService).Assembly), ("get_PlatformType", PlatformType.Android)));
            c.RegisterInstance(Fake.Of<IManagedAppConfigService>(new Fake(), ("get_Configuration", managedAppConfig ?? new ManagedAppConfig())));
            c.RegisterInstance(Fake.Of<INetworkInformationService>(new Fake(), ("get_IsOnline", true)));
            c.RegisterInstance(Fake.Of<IPopupAlertService>(popups));
            c.RegisterInstance<INavigationService>(navigation);
            c.RegisterInstance(Fake.Of<IDispatcherService>(new Fake()));
            c.RegisterInstance(Fake.Of<IPopupMenuService>(new Fake()));
            c.RegisterInstance(Fake.Of<IPlatformTaskService>(new Fake()));
            c.RegisterInstance(Fake.Of<IBiometricAuthenticationService>(new Fake()));
            c.RegisterInstance(Fake.Of<IPushNotificationService>(new Fake()));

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

            await c.Resolve<IStorageService>().CreateFolderAsync(c.Resolve<IStorageNamingService>().GetPath(StorageFolder.Data));
            await c.Resolve<IAppStateService>().InitializeAsync(true);
            await c.Resolve<ISettingsService>().InitializeAsync();
        }

        /// <summary>
        /// Records the views asked for; going back is not needed by these view models' paths.
        /// </summary>
        private sealed class Navigation : INavigationService
        {
            public readonly List<(string Method, IViewDescriptor View)> Shown = new List<(string, IViewDescriptor)>();

            public event EventHandler<NavigationServiceNavigatedEventArgs> Navigated { add { } remove { } }

            public event EventHandler<NavigationServiceViewRemovedEventArgs> ViewRemoved { add { } remove { } }

            public event EventHandler<NavigationServiceBackButtonPressedEventArgs> BackButtonPressed { add { } remove { } }

            public bool CanGoBack => false;

            public IList<IViewDescriptor> BackEntries => new List<IViewDescriptor>();

            public Task<bool> NavigateAsync(IViewDescriptor viewDescriptor) => Show(nameof(NavigateAsync), viewDescriptor);

            public Task<bool> RedirectAsync(IViewDescriptor viewDescriptor) => Show(nameof(RedirectAsync), viewDescriptor);

            public Task<bool> NavigateAndClearAsync(IViewDescriptor viewDescriptor) => Show(nameof(NavigateAndClearAsync), viewDescriptor);

            public bool HasViewInStack(IViewDescriptor viewDescriptor) => false;

            public Task<bool> GoBackAsync(IViewDescriptor viewDescriptor, bool isAnimated) => Task.FromResult(false);

            public Task<bool> GoBackAsync(int times, bool isAnimated) => Task.FromResult(false);

            public Task GoBackAsync(bool isAnimated) => Task.CompletedTask;

            public void RemoveBackEntry()
            {
            }

            private Task<bool> Show(string method, IViewDescriptor viewDescriptor)
            {
                lock (Shown) Shown.Add((method, viewDescriptor));
                return Task.FromResult(true);
            }
        }
    }
}
