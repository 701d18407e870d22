/*
 * Drives the app through AppDriver, as a person would, against the site server of the shared
 * MainActivityFixture, and then checks the site's own state directly through Site.FindUser,
 * Site.Sessions and Site.Mail. Most tests run twice, once against the JSON API and once against
 * the XML one, because AppDriver.StartOver sets Site.Settings.UseJsonApi before connecting. Every
 * class in the "MainActivity" collection shares one app and one site, so a test here inherits
 * whatever the previous test left. RestoreUsers therefore resets the passwords and the
 * HasOwnPassword flag that these tests change.
 */
using System;
using System.Linq;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Services;
using CalreMex.EvneRo.Forms.Views;
using CalreMex.EvneRo.Localization;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>The account jobs: biometric sign-in, setting, recovering and changing a password, signing out, session timeout, app lockout.</summary>
    [Collection("MainActivity")]
    public sealed class AccountJobsTests : IDisposable
    {
        /// <summary>
        /// One fixture, shared by every test class in the "MainActivity" collection, so the app and
        /// the site persist from one test to the next.
        /// </summary>
        private readonly MainActivityFixture fixture;

        public AccountJobsTests(MainActivityFixture fixture)
        {
            this.fixture = fixture;
            // Restoring both in the constructor and in Dispose means a test never depends on the
            // passwords a previous test left on the shared site.
            RestoreUsers();
        }

        public void Dispose() => RestoreUsers();

        /// <summary>Gives the users back the passwords of the site's data, for the tests that follow.</summary>
        private void RestoreUsers()
        {
            // AppDriver.SignIn signs in with "Passw0rd!" by default, so the other tests need jdoe
            // to have it back.
            fixture.Server.Site.FindUser("jdoe").Password = "Passw0rd!";
            fixture.Server.Site.FindUser("asmith").Password = "Welcome1";
            // With HasOwnPassword false, signing in as asmith brings up the prompt to set a new
            // password, which SignInToPasswordSet expects.
            fixture.Server.Site.FindUser("asmith").HasOwnPassword = false;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SetPassword_UserWithoutOwnPasswordSetsOneAndReachesHome(bool json)
        {
            // The user is read before the flow and asserted on after it; RestoreUsers writes to
            // the same kind of object, so the assertions see what the site stored.
            var user = fixture.Server.Site.FindUser("asmith");
            AppDriver.Connect(fixture, json);
            SignInToPasswordSet("asmith", "Welcome1");
            AppDriver.Type(LocalizedResources.PasswordSetView_NewPasswordLabel, "MyOwn123");
            AppDriver.Type(LocalizedResources.PasswordSetView_ConfirmedPasswordLabel, "MyOwn123");
            AppDriver.Tap(LocalizedResources.PasswordSetView_SetPasswordButtonLabel);
            // Accepts the popup that follows the tap; only then does the app move on to the home
            // page.
            AppDriver.Answer(true);

            // Waiting until home lists plans shows that the new session works, not only that the
            // page appeared.
            WaitForPlans(AppDriver.WaitForPage<HomeView>());
            Assert.Equal("MyOwn123", user.Password);
            Assert.True(user.HasOwnPassword);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RecoverPassword_SiteMailsANewPasswordThatSignsIn(bool json)
        {
            AppDriver.Connect(fixture, json);
            AppDriver.Tap(LocalizedResources.SignInView_ForgotPasswordButtonLabel);
            AppDriver.WaitForPage<PasswordRecoveryView>();
            AppDriver.Type(LocalizedResources.PasswordRecoveryView_UsernameLabel, "asmith");
            AppDriver.Tap(LocalizedResources.PasswordRecoveryView_RecoverPasswordButtonLabel);
            AppDriver.Answer(true);

            AppDriver.WaitForPage<SignInView>();
            // The new password is taken as the last space-separated word of the last mail. For
            // example, a mail ending "is K7q2Lm" yields "K7q2Lm".
            var mailed = fixture.Server.Site.Mail.Last().Split(' ').Last();
            // Getting the set-password prompt with this password shows the site treats it as an
            // issued password, not one the user chose.
            SignInToPasswordSet("asmith", mailed);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ChangePassword_FromSettingsChangesItOnTheSite(bool json)
        {
            AppDriver.SignIn(fixture, json);
            AppDriver.TapMenuItem(LocalizedResources.View_SettingsMenuLabel);
            AppDriver.WaitForPage<SettingsView>();
            AppDriver.Tap(LocalizedResources.SettingsView_ChangePasswordButtonLabel);
            AppDriver.WaitForPage<PasswordChangeView>();
            AppDriver.Type(LocalizedResources.PasswordChangeView_OldPasswordLabel, "Passw0rd!");
            AppDriver.Type(LocalizedResources.PasswordChangeView_NewPasswordLabel, "Changed99");
            // The confirmation deliberately differs from the new password (Changed98 against
            // Changed99) to trigger the mismatch message.
            AppDriver.Type(LocalizedResources.PasswordChangeView_ConfirmedPasswordLabel, "Changed98");
            AppDriver.Tap(LocalizedResources.PasswordChangeView_ChangePasswordButtonLabel);
            Assert.Equal(LocalizedResources.AuthenticationService_PasswordsDontMatchMessage, AppDriver.Answer(true).Message);

            // The entries keep their text between rounds, so only the fields that change are
            // retyped. After this round, New and Confirmed both hold Changed99.
            AppDriver.Type(LocalizedResources.PasswordChangeView_OldPasswordLabel, "Wrong1234");
            AppDriver.Type(LocalizedResources.PasswordChangeView_ConfirmedPasswordLabel, "Changed99");
            AppDriver.Tap(LocalizedResources.PasswordChangeView_ChangePasswordButtonLabel);
            Assert.Equal(LocalizedResources.UserInteractionService_PasswordChangeErrorCaption, AppDriver.Answer(true).Title);
            // A wrong old password must leave the site's password unchanged.
            Assert.Equal("Passw0rd!", fixture.Server.Site.FindUser("jdoe").Password);

            // Correcting only the old password is enough, because the new and confirmed entries
            // already match.
            AppDriver.Type(LocalizedResources.PasswordChangeView_OldPasswordLabel, "Passw0rd!");
            AppDriver.Tap(LocalizedResources.PasswordChangeView_ChangePasswordButtonLabel);
            Assert.Equal(LocalizedResources.UserInteractionService_PasswordChangeSuccessCaption, AppDriver.Answer(true).Title);
            AppDriver.WaitForPage<SettingsView>();
            // RestoreUsers puts "Passw0rd!" back after this test.
            Assert.Equal("Changed99", fixture.Server.Site.FindUser("jdoe").Password);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SignOut_EndsTheSiteSessionAndShowsSignIn(bool json)
        {
            // The keys are taken before sign-in so the new session can be found by difference.
            // Single fails if sign-in made no session or more than one.
            var before = fixture.Server.Site.Sessions.Keys.ToList();
            AppDriver.SignIn(fixture, json);
            var session = fixture.Server.Site.Sessions.Keys.Except(before).Single();
            AppDriver.TapMenuItem(LocalizedResources.View_SignOutMenuLabel);
            AppDriver.Answer(true);

            AppDriver.WaitForPage<SignInView>();
            // Waits because the site may end the session after the sign-in page is already shown.
            Assert.True(AppDriver.WaitFor(() => !fixture.Server.Site.Sessions.ContainsKey(session)));
        }

        /// <summary>
        /// 003's biometric service reports biometrics unsupported (its own design: the interface's synchronous
        /// GetPassword cannot wait for Android's prompt), so after a first sign-in the sign-in page keeps to the password.
        /// </summary>
        [Fact]
        public void BiometricSignIn_IsNotOfferedOnAndroid()
        {
            AppDriver.SignIn(fixture, true);
            AppDriver.TapMenuItem(LocalizedResources.View_SignOutMenuLabel);
            AppDriver.Answer(true);
            var signIn = (SignInViewModel)AppDriver.WaitForPage<SignInView>().BindingContext;

            // The sign-in page is expected to refill the username last used, jdoe, which is
            // AppDriver.SignIn's default.
            Assert.True(AppDriver.WaitFor(() => signIn.Username == "jdoe"));
            Assert.False(signIn.CanSignInBiometric);
            Assert.DoesNotContain(AppDriver.Find<Button>(), b => b.Command == signIn.BiometricSignInCommand);
            Assert.Contains(AppDriver.Find<Button>(), b => b.Text == LocalizedResources.SignInView_SignInButtonLabel);
        }

        [Fact]
        public void SessionTimeout_LocksTheSessionAfterTheInactivityTimeout()
        {
            var before = fixture.Server.Site.Sessions.Keys.ToList();
            AppDriver.SignIn(fixture, true);
            var session = fixture.Server.Site.Sessions.Keys.Except(before).Single();
            var authenticationService = ServiceLocator.Instance.Resolve<IAuthenticationService>();
            // The site gives the timeout in minutes, and the app keeps it as a TimeSpan of that
            // many minutes.
            Assert.Equal(TimeSpan.FromMinutes(fixture.Server.Site.Settings.UserInactivityTimeout), authenticationService.UserInactivityTimeout);

            // The app's copy of the timeout (minutes) shortened to 3 s; a touch restarts the count.
            ServiceLocator.Instance.Resolve<ISettingsService>().AppSettings.UserInactivityTimeout = 0.05;
            fixture.Activity.OnUserInteraction();
            // Right after the touch the home page is still shown, so the lock that follows comes
            // from the timeout.
            Assert.IsType<HomeView>(AppDriver.CurrentPage);

            // 0.05 minutes is 3 s, well within AppDriver's 15 s wait.
            AppDriver.WaitForPage<SignInView>();
            Assert.False(authenticationService.IsAuthenticated);
            // The timeout only locks the app; unlike signing out, it leaves the session on the
            // site.
            Assert.True(fixture.Server.Site.Sessions.ContainsKey(session));
        }

        [Fact]
        public void AppLockout_ClearDataUnlocksTheApp()
        {
            AppDriver.SignIn(fixture, false);
            // Waited synchronously so the lock has been applied before the page is awaited.
            ServiceLocator.Instance.Resolve<ISecurityService>().LockAppAsync().Wait();
            AppDriver.WaitForPage<AppLockoutView>();
            Assert.True(ServiceLocator.Instance.Resolve<ISettingsService>().AppSettings.IsLockedOut);

            AppDriver.Tap(LocalizedResources.AppLockoutView_ClearDataButtonLabel);
            AppDriver.WaitForPage<SiteUrlView>();
            // Clear Data returns the app to the site address page and lifts the lockout flag.
            Assert.False(ServiceLocator.Instance.Resolve<ISettingsService>().AppSettings.IsLockedOut);
        }

        /// <summary>
        /// While Items is null, the comparison is false, so the wait goes on until the list has
        /// been loaded and holds at least one plan.
        /// </summary>
        private static void WaitForPlans(HomeView home) => Assert.True(AppDriver.WaitFor(() => ((HomeViewModel)home.BindingContext).Items?.Count > 0));

        /// <summary>Signs in with a password the site issued, agrees to replace it and shows the page that sets one.</summary>
        private static void SignInToPasswordSet(string username, string password)
        {
            AppDriver.Type(LocalizedResources.SignInView_UsernameLabel, username);
            AppDriver.Type(LocalizedResources.SignInView_PasswordLabel, password);
            AppDriver.Tap(LocalizedResources.SignInView_SignInButtonLabel);
            // Answering yes accepts replacing the issued password, and that leads to
            // PasswordSetView.
            Assert.Equal(LocalizedResources.UserInteractionService_SetNewPasswordMessage, AppDriver.Answer(true).Message);
            AppDriver.WaitForPage<PasswordSetView>();
        }
    }
}
