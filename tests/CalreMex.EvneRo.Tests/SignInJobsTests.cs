/*
 * Drives the running app through AppDriver against the shared MainActivityFixture and its site
 * server, covering site connection, MDM provisioning, online and offline sign-in, consent and
 * single sign-on. Tests reset the app with StartOver or Connect before acting, and any test that
 * changes server settings or managed restrictions puts them back in a finally block. Helpers type
 * the credentials, wait for the home plans, and replay a web view's page load over HttpClient,
 * which raises the same navigation events a real web view would.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.OS;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Services;
using CalreMex.EvneRo.Forms.Views;
using CalreMex.EvneRo.Localization;
using CalreMex.EvneRo.Services.Settings;
using CalreMex.EvneRo.Stubs.Server;
using CalreMex.EvneRo.ViewModels;
using Unity;
using Xamarin.Forms;
using Xunit;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>Jobs 1-5 and 7: start the app, connect to a site (typed or managed), sign in online, offline and through single sign-on.</summary>
    [Collection("MainActivity")]
    public class SignInJobsTests
    {
        private readonly MainActivityFixture fixture;

        public SignInJobsTests(MainActivityFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// Resolved again on each access, so it reflects the settings after the latest reset.
        /// </summary>
        private static IAppSettings AppSettings => ServiceLocator.Instance.Resolve<ISettingsService>().AppSettings;

        /// <summary>
        /// Waits until the sign-in button is enabled before tapping it, because the button stays
        /// off while a field is blank.
        /// </summary>
        private static void TypeCredentials(string username, string password)
        {
            AppDriver.Type(LocalizedResources.SignInView_UsernameLabel, username);
            AppDriver.Type(LocalizedResources.SignInView_PasswordLabel, password);
            AppDriver.WaitFor(() => AppDriver.Find<Button>().Any(b => b.Text == LocalizedResources.SignInView_SignInButtonLabel && b.IsEnabled));
            AppDriver.Tap(LocalizedResources.SignInView_SignInButtonLabel);
        }

        /// <summary>
        /// SequenceEqual means names and order must both match the server's plans; WaitFor polls
        /// until the home items load, and the Assert after it gives a readable failure if the wait
        /// ran out.
        /// </summary>
        private static void AssertShowsPlans(HomeView home, SiteServer server)
        {
            var plans = server.Site.Data.Plans.Select(x => x.Name).ToList();
            AppDriver.WaitFor(() => ((HomeViewModel)home.BindingContext).Items?.Select(x => x.Name).SequenceEqual(plans) == true);
            Assert.Equal(plans, ((HomeViewModel)home.BindingContext).Items?.Select(x => x.Name));
        }

        [Fact]
        public void StartApp_EveryRegisteredServiceResolves()
        {
            var container = ServiceLocator.Instance.Resolve<IUnityContainer>();
            // Only interface registrations are checked, each resolved with its registration name,
            // so named registrations are covered as well.
            foreach (var registration in container.Registrations.Where(x => x.RegisteredType.IsInterface))
            {
                Assert.NotNull(container.Resolve(registration.RegisteredType, registration.Name));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Connect_ShowsSignIn_AndAnUnreachableSiteShowsTheSiteUrlError(bool json)
        {
            AppDriver.StartOver(fixture, json);
            // A blank URL keeps Connect disabled; the next URL points at port 1 on loopback, which
            // nothing answers, so connecting fails with the site URL error.
            AppDriver.Type(LocalizedResources.SiteUrlView_UrlLabel, " ");
            Assert.False(AppDriver.Find<Button>().Single(b => b.Text == LocalizedResources.SiteUrlView_ConnectButtonLabel).IsEnabled);
            AppDriver.Type(LocalizedResources.SiteUrlView_UrlLabel, "http://127.0.0.1:1/");
            AppDriver.Tap(LocalizedResources.SiteUrlView_ConnectButtonLabel);
            Assert.Equal(LocalizedResources.UserInteractionService_SiteUrlErrorMessage, AppDriver.Answer(true).Message);
            Assert.IsType<SiteUrlView>(AppDriver.CurrentPage);

            // After a working connection, the stored base URL and API mode match the theory's json
            // value.
            AppDriver.Connect(fixture, json);
            Assert.Equal(fixture.Server.BaseUrl, AppSettings.BaseUrl);
            Assert.Equal(json, AppSettings.UseJsonApi);
        }

        [Fact]
        public void ConnectFromManagedConfig_ShowsMdmConnect_WhoseTryAgainConnectsToTheManagedUrl()
        {
            // MDM enabled with an unreachable URL makes the reset land on MdmConnectView with an
            // unable-to-connect status.
            var restrictions = new Bundle();
            restrictions.PutBoolean(ManagedAppConfig.IsMdmEnabledKey, true);
            restrictions.PutString(ManagedAppConfig.ServerUrlKey, "http://127.0.0.1:1/");
            MainActivityFixture.RestrictionsManager.SetApplicationRestrictions(restrictions);
            try
            {
                ServiceLocator.Instance.Resolve<IAppResetService>().ResetAppAsync().Wait();
                var view = AppDriver.WaitForPage<MdmConnectView>();
                var viewModel = (MdmConnectViewModel)view.BindingContext;
                Assert.True(AppDriver.WaitFor(() => viewModel.Status == LocalizedResources.MdmConnectView_UnableToConnectAtMessage));

                // The same bundle is reused with only the URL changed, so MDM stays enabled when
                // Try Again connects.
                restrictions.PutString(ManagedAppConfig.ServerUrlKey, fixture.Server.BaseUrl);
                MainActivityFixture.RestrictionsManager.SetApplicationRestrictions(restrictions);
                AppDriver.Tap(LocalizedResources.MdmConnectView_TryAgainButtonLabel);
                AppDriver.WaitForPage<SignInView>();
                Assert.True(AppSettings.IsMdmProvisionedBaseUrl);
                Assert.Equal(fixture.Server.BaseUrl, AppSettings.BaseUrl);
            }
            finally
            {
                // A fresh bundle leaves out IsMdmEnabledKey and restores the fixture's managed URL
                // with editing allowed before the app is started over.
                restrictions = new Bundle();
                restrictions.PutString(ManagedAppConfig.ServerUrlKey, MainActivityFixture.ManagedServerUrl);
                restrictions.PutBoolean(ManagedAppConfig.EnableMdmServerUrlEditingKey, true);
                MainActivityFixture.RestrictionsManager.SetApplicationRestrictions(restrictions);
                AppDriver.StartOver(fixture, false);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SignIn_ShowsHomeWithThePlans(bool json)
        {
            AssertShowsPlans(AppDriver.SignIn(fixture, json), fixture.Server);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SignIn_WrongPasswordShowsTheSignInError_AndEmptyFieldsLeaveTheButtonOff(bool json)
        {
            AppDriver.Connect(fixture, json);
            TypeCredentials("jdoe", "wrong");
            var popup = AppDriver.Answer(true);
            Assert.Equal(LocalizedResources.UserInteractionService_SignInErrorCaption, popup.Title);
            // The JSON path shows the localized invalid-credentials text, while the other path
            // shows the server's own message.
            Assert.Equal(json ? LocalizedResources.AuthenticationService_InvalidCredentialsMessage : "The user name or password is incorrect.", popup.Message);
            Assert.IsType<SignInView>(AppDriver.CurrentPage);

            var signInButton = AppDriver.Find<Button>().First(b => b.Text == LocalizedResources.SignInView_SignInButtonLabel);
            Assert.True(AppDriver.WaitFor(() => signInButton.IsEnabled));
            // Blanking the password turns the button off again.
            AppDriver.Type(LocalizedResources.SignInView_PasswordLabel, " ");
            Assert.False(signInButton.IsEnabled);
        }

        [Fact]
        public void SignIn_OnAGdprSite_AsksForConsentFirst()
        {
            fixture.Server.Site.Settings.IsGdprEnabled = true;
            try
            {
                AppDriver.Connect(fixture, true);
                var sessions = fixture.Server.Site.Sessions.Count;
                TypeCredentials("jdoe", "Passw0rd!");
                // Declining the privacy notice shows the not-accepted message, and the unchanged
                // session count shows that no sign-in reached the server.
                Assert.Equal(LocalizedResources.UserInteractionService_PrivacyNoticeConfirmationMessage, AppDriver.Answer(false).Message);
                Assert.Equal(LocalizedResources.UserInteractionService_PrivacyNoticeNotAcceptedMessage, AppDriver.Answer(true).Message);
                Assert.Equal(sessions, fixture.Server.Site.Sessions.Count);

                TypeCredentials("jdoe", "Passw0rd!");
                AppDriver.Answer(true);
                AssertShowsPlans(AppDriver.WaitForPage<HomeView>(), fixture.Server);
            }
            finally
            {
                fixture.Server.Site.Settings.IsGdprEnabled = false;
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SignInOffline_AfterAnOnlineSignIn_ShowsTheStoredPlans(bool json)
        {
            // A private server is used so that stopping it does not disturb the fixture's server.
            var server = SiteServer.StartAsync().GetAwaiter().GetResult();
            try
            {
                server.Site.Settings.UseJsonApi = json;
                AppDriver.StartOver(fixture, json);
                AppDriver.Type(LocalizedResources.SiteUrlView_UrlLabel, server.BaseUrl);
                AppDriver.Tap(LocalizedResources.SiteUrlView_ConnectButtonLabel);
                AppDriver.WaitForPage<SignInView>();
                TypeCredentials("jdoe", "Passw0rd!");
                AssertShowsPlans(AppDriver.WaitForPage<HomeView>(), server);
                // Signs out after a successful online sign-in so that the stored user can sign in
                // again once the server is gone.
                AppDriver.TapMenuItem(LocalizedResources.View_SignOutMenuLabel);
                AppDriver.Answer(true);
                AppDriver.WaitForPage<SignInView>();
            }
            finally
            {
                server.DisposeAsync().AsTask().Wait();
            }

            // With the server stopped, a wrong password is refused with the localized message in
            // both modes, and the right one shows the stored plans, read from the stopped server's
            // Site.
            TypeCredentials("jdoe", "wrong");
            Assert.Equal(LocalizedResources.AuthenticationService_InvalidCredentialsMessage, AppDriver.Answer(true).Message);
            TypeCredentials("jdoe", "Passw0rd!");
            AssertShowsPlans(AppDriver.WaitForPage<HomeView>(), server);
        }

        [Theory]
        [InlineData(true, "sso.user")]
        [InlineData(false, null)]
        public void ExternalSignIn_ThroughTheSitesSignOnPage_ShowsHome(bool json, string autoUser)
        {
            var settings = fixture.Server.Site.Settings;
            settings.IsSsoEnabled = true;
            // The original auto user is saved so the finally block can restore it.
            var shippedAutoUser = settings.SsoAutoUser;
            settings.SsoAutoUser = autoUser;
            try
            {
                AppDriver.StartOver(fixture, json);
                AppDriver.Type(LocalizedResources.SiteUrlView_UrlLabel, fixture.Server.BaseUrl);
                AppDriver.Tap(LocalizedResources.SiteUrlView_ConnectButtonLabel);
                AppDriver.WaitForPage<ExternalSignInView>();
                var webView = AppDriver.Find<WebView>().Single();
                var startUrl = ((UrlWebViewSource)webView.Source).Url;
                var page = Load(webView, startUrl);
                // Without an auto user, the sign-on page shows a form, and posting the SSO
                // credentials to it finishes the sign-in.
                if (autoUser == null)
                {
                    Assert.Contains("<form", page);
                    Load(webView, startUrl, new Dictionary<string, string> { ["user"] = "sso.user", ["password"] = "SsoPass1" });
                }

                AssertShowsPlans(AppDriver.WaitForPage<HomeView>(), fixture.Server);
                Assert.Equal("sso.user", AppSettings.Username);
            }
            finally
            {
                settings.IsSsoEnabled = false;
                settings.SsoAutoUser = shippedAutoUser;
            }
        }

        /// <summary>
        /// What the page's web view does on loading <paramref name="url"/> (posting <paramref name="form"/> when given):
        /// reports Navigating for it and for each redirect, then Navigated with the address it ends on; returns the page.
        /// </summary>
        private static string Load(WebView webView, string url, Dictionary<string, string> form = null)
        {
            // The controller interface lets the test raise the web view's Navigating and Navigated
            // events itself.
            var controller = (IWebViewController)webView;
            // Automatic redirects are off, so each hop is seen and reported as its own Navigating
            // event.
            using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            HttpResponseMessage response;
            while (true)
            {
                controller.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url));
                // The form is posted only to the first URL; each redirect is fetched with GET.
                response = client.Send(form == null ? new HttpRequestMessage(HttpMethod.Get, url) : new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form) });
                if (response.Headers.Location == null)
                {
                    break;
                }

                // A relative Location is resolved against the current URL, which keeps the current
                // scheme, host and port.
                url = new Uri(new Uri(url), response.Headers.Location).ToString();
                form = null;
            }

            // Navigated is raised once, with the URL the redirects ended on.
            controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
            // Blocks for the final response body, which the caller checks for the sign-on form.
            return response.Content.ReadAsStringAsync().Result;
        }
    }
}
