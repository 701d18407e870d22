/*
 * Hosts the Xamarin.Forms app on Android and forwards activity lifecycle and input events to
 * services resolved from ServiceLocator. OnCreate registers the platform service locator,
 * initializes Forms, stores the static context and loads the app. It then forces TLS 1.2 and
 * copies a notification-launch flag from the intent extras into the deep link service before
 * setting IsInitialized. Back presses, configuration changes and user touches go to their
 * services, and any service that does not resolve is skipped. A second, history-less activity
 * raises a notification-action event and closes at once.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CalreMex.EvneRo.Forms.Android.Services;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Services;

using System.Net;

namespace CalreMex.EvneRo.Forms.Android
{
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using global::Android.Content.Res;
    using global::Android.Content;

    /// <summary>
    /// For these changes Android calls OnConfigurationChanged instead of recreating the activity.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Intent extra key that UpdateDeepLinkService checks for.
        /// </summary>
        internal const string IsLaunchedFromNotificationKey = "IsLaunchedFromNotification";

        public static Context ActivityContext { get; private set; }
        /// <summary>
        /// True from OnStart until OnStop, while the activity is visible.
        /// </summary>
        public static bool IsRunning { get; private set; }
        public static bool IsInitialized { get; private set; }

        public override void OnBackPressed()
        {
            var navigationService = ServiceLocator.Instance.Resolve<IPlatformNavigationService>();
            // True from the service consumes the press, so the default back handling never runs; a
            // null service or false falls through to it.
            if (navigationService?.HandleBackButtonPressed() ?? false)
                return;
            base.OnBackPressed();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            UpdateOrientationChanged();
        }

        public override void OnUserInteraction()
        {
            base.OnUserInteraction();
            var userActivityService = ServiceLocator.Instance.Resolve<IUserActivityService>();
            userActivityService?.RegisterActivity();
        }

        protected override void OnCreate(Bundle bundle)
        {
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            // This runs before Forms init and LoadApplication, so platform services can be
            // resolved from then on.
            ServiceLocator.Instance.RegisterPlatformServiceLocator(new Services.PlatformServiceLocator());

            Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental");

            Xamarin.Forms.Forms.Init(this, bundle);

            // Assigned before LoadApplication, so ActivityContext is already set while the app
            // loads.
            ActivityContext = this;

            LoadApplication(new App());

            // TLS 1.2
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            UpdateDeepLinkService();
            IsInitialized = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            IsRunning = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            IsRunning = false;
        }

        private void UpdateOrientationChanged()
        {
            // The cast gives null when the registered implementation is another type, and the call
            // is then skipped.
            var informationService = ServiceLocator.Instance.Resolve<IPlatformInformationService>() as PlatformInformationService;
            informationService?.OnOrientationChanged();
        }

        private void UpdateDeepLinkService()
        {
            var extras = Intent?.Extras;
            if (extras == null)
            {
                return;
            }

            // A missing key leaves the service's flag as it was instead of setting it to false.
            if (!extras.KeySet().Contains(IsLaunchedFromNotificationKey))
            {
                return;
            }

            var scheduleOpenNotifications = extras.GetBoolean(IsLaunchedFromNotificationKey);
            var service = ServiceLocator.Instance.Resolve<IDeepLinkService>();
            service.IsScheduledToOpenNotifications = scheduleOpenNotifications;
        }
    }
    

    /// <summary>
    /// NoHistory keeps this activity off the back stack, and it sets no layout and finishes inside
    /// OnCreate.
    /// </summary>
    [Activity(NoHistory = true)]
    public class NotificationActionActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // As with the other casts, a different implementation type yields null and no event is
            // raised.
            var notificationService = ServiceLocator.Instance.Resolve<IPushNotificationService>() as PushNotificationService;
            notificationService?.RaiseNotificationActioned();

            Finish();
        }
    }
}
