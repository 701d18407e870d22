/*
 * Tests resolve view models from the container that the shared base sets up, with a recording
 * navigation fake in place of real navigation. Each test starts services through StartAsync with
 * that fake and connects to the test server. It then runs a command or InitializeAsync and checks
 * auth state, settings, popup calls or the recorded views. Command execution is not awaited here,
 * so two tests poll the recorded views before asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Views;
using CalreMex.EvneRo.Localization;
using CalreMex.EvneRo.Services.Settings;
using CalreMex.EvneRo.ViewModels;
using Unity;
using Xunit;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>
    /// The view models resolved as BaseView resolves them, over SharedServicesSetup's services; navigation records
    /// the views asked for. The branches the job tests do not reach.
    /// </summary>
    [Collection(nameof(SharedServicesTests))]
    public class ViewModelsTests : SharedServicesSetup
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test starts with an empty
        /// record.
        /// </summary>
        private readonly Navigation navigation = new Navigation();

        [Fact]
        public async Task Menu_SignedOutHasSettingsAndSupport_AndADeclinedSignOutKeepsTheUserSignedIn()
        {
            await StartAsync(navigation);
            var menu = container.Resolve<MenuViewModel>();
            // These are the expected signed-out items in order, since Assert.Equal compares the
            // sequences element by element.
            var signedOut = new[] { LocalizedResources.View_SettingsMenuLabel, LocalizedResources.View_SupportMenuLabel };
            Assert.Equal(signedOut, menu.MenuItems.Select(x => x.Name));
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));

            // The last item leads to the sign-out prompt. The popup fake has not yet been set to
            // answer true, so the prompt counts as declined and the user stays authenticated.
            menu.MenuItemSelectedCommand.Execute(menu.MenuItems.Last());
            Assert.Contains(popups.Calls, x => x.Contains(LocalizedResources.UserInteractionService_SignOutCaption));
            Assert.True(Auth.IsAuthenticated);

            // From here DisplayOkCancelPopupAlertAsync returns true, so the second selection
            // confirms sign-out.
            Fake.Of<IPopupAlertService>(popups, ("DisplayOkCancelPopupAlertAsync", Task.FromResult(true)));
            menu.MenuItemSelectedCommand.Execute(menu.MenuItems.Last());
            // This polls up to 100 times at 100 ms, about ten seconds, until a view is recorded,
            // because the sign-out carries on after Execute returns.
            for (var i = 0; i < 100 && !navigation.Shown.Any(); i++) await Task.Delay(100);
            Assert.False(Auth.IsAuthenticated);
            Assert.Equal(signedOut, menu.MenuItems.Select(x => x.Name));
        }

        [Fact]
        public async Task MdmConnect_ClearsTheSignInOfTheSiteConnectedBefore()
        {
            // The managed configuration enables MDM and names the same test server URL that the
            // test connects to next.
            await StartAsync(navigation, new ManagedAppConfig { IsMdmEnabled = true, ServerUrl = server.BaseUrl });
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            Assert.True(await Auth.AuthenticateInternallyAsync("jdoe", "Passw0rd!"));

            // Afterwards the stored username must be cleared, with exactly one navigation, to
            // SignInView.
            await container.Resolve<MdmConnectViewModel>().InitializeAsync(new ViewArgs());
            Assert.Null(Settings.Username);
            Assert.Equal(typeof(SignInView), navigation.Shown.Single().ViewType);
        }

        [Fact]
        public async Task BiometricSignIn_UserWithoutOwnPassword_PassesTheStoredPasswordToPasswordSet()
        {
            await StartAsync(navigation);
            // This is registered after StartAsync, so the resolve below gets a biometric fake
            // whose GetPassword returns "Welcome1".
            container.RegisterInstance(Fake.Of<IBiometricAuthenticationService>(new Fake(), ("GetPassword", "Welcome1")));
            Assert.True(await Auth.ConnectToSiteAsync(server.BaseUrl, false));
            var signIn = container.Resolve<SignInViewModel>();
            signIn.Username = "asmith";

            signIn.BiometricSignInCommand.Execute(null);
            for (var i = 0; i < 100 && !navigation.Shown.Any(); i++) await Task.Delay(100);
            Assert.Equal(typeof(PasswordSetView), navigation.Shown.Single().ViewType);
            // The biometric password must be handed on as OldPassword in PasswordSetViewArgs.
            Assert.Equal("Welcome1", ((PasswordSetViewArgs)navigation.Shown.Single().ViewArgs).OldPassword);
        }

        /// <summary>
        /// Records the views asked for; going back is not needed by these view models' paths.
        /// </summary>
        private sealed class Navigation : INavigationService
        {
            /// <summary>
            /// Show appends to this list under a lock, and tests read it after polling.
            /// </summary>
            public readonly List<IViewDescriptor> Shown = new List<IViewDescriptor>();

            /// <summary>
            /// Handlers are accepted and dropped, and none of these events is ever raised.
            /// </summary>
            public event EventHandler<NavigationServiceNavigatedEventArgs> Navigated { add { } remove { } }

            public event EventHandler<NavigationServiceViewRemovedEventArgs> ViewRemoved { add { } remove { } }

            public event EventHandler<NavigationServiceBackButtonPressedEventArgs> BackButtonPressed { add { } remove { } }

            /// <summary>
            /// The back-stack members report an empty stack, and every GoBackAsync overload does
            /// nothing.
            /// </summary>
            public bool CanGoBack => false;

            public IList<IViewDescriptor> BackEntries => new List<IViewDescriptor>();

            /// <summary>
            /// Navigate, redirect and clear-and-navigate all record the same way, so tests cannot
            /// tell them apart.
            /// </summary>
            public Task<bool> NavigateAsync(IViewDescriptor viewDescriptor) => Show(viewDescriptor);

            public Task<bool> RedirectAsync(IViewDescriptor viewDescriptor) => Show(viewDescriptor);

            public Task<bool> NavigateAndClearAsync(IViewDescriptor viewDescriptor) => Show(viewDescriptor);

            public bool HasViewInStack(IViewDescriptor viewDescriptor) => false;

            public Task<bool> GoBackAsync(IViewDescriptor viewDescriptor, bool isAnimated) => Task.FromResult(false);

            public Task<bool> GoBackAsync(int times, bool isAnimated) => Task.FromResult(false);

            public Task GoBackAsync(bool isAnimated) => Task.CompletedTask;

            public void RemoveBackEntry()
            {
            }

            private Task<bool> Show(IViewDescriptor viewDescriptor)
            {
                // The lock keeps Add consistent if navigations arrive from more than one thread.
                lock (Shown) Shown.Add(viewDescriptor);
                return Task.FromResult(true);
            }
        }
    }
}
