/*
 * Starts the app once for every class in the "MainActivity" collection. MainActivityFixture points
 * storage at a fresh temp folder and sets the managed restrictions before creating the activity.
 * It then starts the site server, creates and starts MainActivity, and records the first page
 * shown. Dispose stops the activity, clears the restrictions and stops the server. AndroidTests
 * checks how MainActivity passes back presses, touches and configuration changes on to the app's
 * services, and checks the GetAllChildren view helper.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Android;
using CalreMex.EvneRo.Forms.Android.Extensions;
using CalreMex.EvneRo.Forms.Android.Services;
using CalreMex.EvneRo.Forms.Services;
using CalreMex.EvneRo.Forms.Views;
using CalreMex.EvneRo.Services.Settings;
using CalreMex.EvneRo.Stubs.Server;
using CalreMex.EvneRo.ViewModels;
using Xunit;
using Orientation = Android.Content.Res.Orientation;
using Resources = Android.Content.Res.Resources;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>
    /// Starts MainActivity once, as the launcher does, on a device whose management (MDM) provides a
    /// server URL the user may edit, with the app's storage in a fresh folder.
    /// </summary>
    public sealed class MainActivityFixture : IDisposable
    {
        public const string ManagedServerUrl = "https://managed.example.test";

        public MainActivityFixture()
        {
            // A new Guid in "N" form (32 hex digits, no dashes) gives each fixture its own storage
            // folder, so nothing stored by an earlier run is read.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "evnero-android-" + Guid.NewGuid().ToString("N")));
            var restrictions = new Bundle();
            restrictions.PutString(ManagedAppConfig.ServerUrlKey, ManagedServerUrl);
            restrictions.PutBoolean(ManagedAppConfig.EnableMdmServerUrlEditingKey, true);
            // Set before the activity is created, so that its start sees the managed server URL
            // and the permission to edit it.
            RestrictionsManager.SetApplicationRestrictions(restrictions);

            // A constructor cannot await, so the server start is waited on synchronously.
            Server = SiteServer.StartAsync().GetAwaiter().GetResult();
            Activity = new MainActivity { Intent = new Intent(Intent.ActionMain) };
            Activity.PerformCreate(null);
            Activity.PerformStart();
            // The page is taken once, at launch, unwrapping one NavigationPage, so it stays the
            // launch page however far later tests navigate.
            ShownPage = Xamarin.Forms.Application.Current.MainPage is Xamarin.Forms.NavigationPage navigationPage ? navigationPage.CurrentPage : Xamarin.Forms.Application.Current.MainPage;
        }

        public static RestrictionsManager RestrictionsManager => (RestrictionsManager)Application.Context.GetSystemService(Context.RestrictionsService);

        public MainActivity Activity { get; }

        public Xamarin.Forms.Page ShownPage { get; }

        /// <summary>The site server, on 127.0.0.1 with a port of its own.</summary>
        public SiteServer Server { get; }

        public void Dispose()
        {
            Activity.PerformStop();
            // An empty bundle clears the managed configuration for whatever runs after.
            RestrictionsManager.SetApplicationRestrictions(new Bundle());
            Server.DisposeAsync().AsTask().Wait();
        }
    }

    /// <summary>
    /// xUnit gives every class marked [Collection("MainActivity")] this one fixture and does not
    /// run tests of the same collection in parallel, so they never drive the app at the same time.
    /// </summary>
    [CollectionDefinition("MainActivity")]
    public class MainActivityCollection : ICollectionFixture<MainActivityFixture>
    {
    }

    [Collection("MainActivity")]
    public class AndroidTests
    {
        private readonly MainActivityFixture fixture;

        public AndroidTests(MainActivityFixture fixture)
        {
            this.fixture = fixture;
        }

        private static T Resolve<T>() => ServiceLocator.Instance.Resolve<T>();

        /// <summary>
        /// Waits at most 10 s. Unlike AppDriver.WaitFor, an exception thrown by the condition is
        /// not caught here.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            return SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(10));
        }

        [Fact]
        public void Launch_ShowsSiteUrlViewAndItsAppearingInitializesTheViewModel()
        {
            // Relies on ShownPage, taken at launch, so it holds even after other tests have
            // navigated away.
            var view = Assert.IsType<SiteUrlView>(fixture.ShownPage);
            var viewModel = Assert.IsType<SiteUrlViewModel>(view.BindingContext);

            // Only OnAppearing initializes the view model, which fills in the managed server URL.
            Assert.True(WaitFor(() => viewModel.Url == MainActivityFixture.ManagedServerUrl));
            Assert.True(MainActivity.IsRunning);
        }

        [Fact]
        public void BackPress_ReachesNavigationServiceListenersAndHandledKeepsTheActivity()
        {
            var navigationService = Resolve<INavigationService>();
            var pressed = 0;
            EventHandler<NavigationServiceBackButtonPressedEventArgs> handler = (sender, e) =>
            {
                pressed++;
                // Setting Handled claims the press, so the activity must not finish.
                e.Handled = true;
            };

            navigationService.BackButtonPressed += handler;
            try
            {
                fixture.Activity.OnBackPressed();
            }
            finally
            {
                // Removed in finally, so later back presses are neither counted nor marked
                // handled.
                navigationService.BackButtonPressed -= handler;
            }

            Assert.Equal(1, pressed);
            Assert.False(fixture.Activity.IsFinishing);
        }

        [Fact]
        public void UserInteraction_RegistersUserActivity()
        {
            var userActivityService = Resolve<IUserActivityService>();
            var registered = 0;
            EventHandler<UserActivityServiceActivityRegisteredEventArgs> handler = (sender, e) => registered++;

            userActivityService.ActivityRegistered += handler;
            try
            {
                fixture.Activity.OnUserInteraction();
            }
            finally
            {
                userActivityService.ActivityRegistered -= handler;
            }

            // One interaction must raise exactly one event.
            Assert.Equal(1, registered);
        }

        [Fact]
        public void GetAllChildren_ListsEachDescendantOnce_GroupsBeforeTheirChildren()
        {
            var root = new ViewGroup(Application.Context);
            var leaf = new View(Application.Context);
            var group = new ViewGroup(Application.Context);
            var inner = new View(Application.Context);
            root.AddView(leaf);
            root.AddView(group);
            group.AddView(inner);

            // Expects a depth-first order: leaf, then group, then group's child inner, and no
            // entry for root itself.
            Assert.Equal(new View[] { leaf, group, inner }, root.GetAllChildren());
        }

        [Fact]
        public void ConfigurationChange_RaisesOrientationChangedOnlyWhenTheDeviceTurned()
        {
            var deviceInformationService = Resolve<IDeviceInformationService>();
            var orientations = new System.Collections.Generic.List<ScreenOrientation>();
            EventHandler<DeviceInformationServiceOrientationChangedEventArgs> handler = (sender, e) => orientations.Add(e.ScreenOrientation);

            deviceInformationService.OrientationChanged += handler;
            try
            {
                // A locale change alone leaves the orientation as it was.
                fixture.Activity.OnConfigurationChanged(Resources.System.Configuration);
                Resources.System.Rotate(Orientation.Landscape);
                fixture.Activity.OnConfigurationChanged(Resources.System.Configuration);
                // The service's orientation and its screen size must both follow the rotation.
                Assert.Equal(ScreenOrientation.Landscape, deviceInformationService.ScreenOrientation);
                Assert.True(deviceInformationService.ScreenWidth > deviceInformationService.ScreenHeight);
            }
            finally
            {
                Resources.System.Rotate(Orientation.Portrait);
                // Restoring portrait keeps later tests unaffected, and this restore raises the
                // second expected event.
                fixture.Activity.OnConfigurationChanged(Resources.System.Configuration);
                deviceInformationService.OrientationChanged -= handler;
            }

            // The first, unchanged configuration adds nothing, so only the two turns are recorded.
            Assert.Equal(new[] { ScreenOrientation.Landscape, ScreenOrientation.Portrait }, orientations);
        }
    }
}
