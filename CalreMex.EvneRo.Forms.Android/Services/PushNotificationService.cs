using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;
using CalreMex.EvneRo.Localization;
using Firebase.Iid;
using Firebase.Messaging;
using static CalreMex.EvneRo.Forms.Services.ServiceLocator;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Receives messages from Firebase Cloud Messaging.
    /// </summary>
    [Service, IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PlatformMessagingService : FirebaseMessagingService
    {
        /// <summary>
        /// Called when message is received.
        /// </summary>
        /// <param name="remoteMessage">Object representing the message received from Firebase Cloud Messaging.</param>
        public override void OnMessageReceived(RemoteMessage remoteMessage)
        {
            // Firebase creates this service, so the app's notification service is taken from the
            // container. The cast yields null for any other implementation, and the message is
            // then ignored.
            var pushNotificationService = Instance.Resolve<IPushNotificationService>() as PushNotificationService;
            
            pushNotificationService?.OnMessageReceived(remoteMessage);
        }

        /// <summary>
        /// Called when new token is generated.
        /// </summary>
        /// <param name="token">The token.</param>
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);

            var pushNotificationService = Instance.Resolve<IPushNotificationService>() as PushNotificationService;

            pushNotificationService?.RaiseDeviceTokenUpdated();
        }
    }

    /// <summary>
    /// Provides a push notification service.
    /// </summary>
    public class PushNotificationService : IPushNotificationService
    {
        private const string NotificationMessageKey = "message";

        private const string DefaultNotificationChannelId = "EvneRoDefault";

        private readonly AndroidX.Core.App.NotificationManagerCompat notificationManagerCompat;
        private readonly NotificationManager notificationManager;
        private readonly Context context;

        /// <summary>
        /// Initializes a new instance of the <see cref="PushNotificationService"/> class.
        /// </summary>
        public PushNotificationService()
        {
            // The cast yields null if the context is not MainActivity. The later calls that use
            // this.context are not guarded against that.
            this.context = MainActivity.ActivityContext as MainActivity;
            this.notificationManagerCompat = AndroidX.Core.App.NotificationManagerCompat.From(this.context);
            this.notificationManager = (NotificationManager)this.context?.GetSystemService(Context.NotificationService);

            // The channel must exist before any notification is posted on Android 8 and later, or
            // the notification is dropped.
            this.CreateNotificationChannels();
        }

        /// <summary>
        /// Occurs when the device token is updated.
        /// </summary>
        public event EventHandler<PushNotificationServiceDeviceTokenUpdatedEventArgs> DeviceTokenUpdated;

        /// <summary>
        /// Occurs when a notification is actioned.
        /// </summary>
        public event EventHandler<PushNotificationServiceNotificationActionedEventArgs> NotificationActioned;

        /// <summary>
        /// Occurs when the notification is received.
        /// </summary>
        public event EventHandler<PushNotificationServiceNotificationReceivedEventArgs> NotificationReceived;

        /// <summary>
        /// Gets the device token.
        /// </summary>
        public string DeviceToken
        {
            get
            {
                return FirebaseInstanceId.Instance.Token;
            }
        }

        /// <summary>
        /// Gets a value indicating whether push notifications are enabled.
        /// </summary>
        /// <returns>
        ///   <see langword="true"/> if push notifications are enabled, otherwise <see langword="false"/>.
        /// </returns>
        public Task<bool> GetIsEnabledAsync()
        {
            return Task.FromResult(this.notificationManagerCompat.AreNotificationsEnabled());
        }

        /// <summary>
        /// Resets the badge count.
        /// </summary>
        public void ResetBadgeCount()
        {
        }

        /// <summary>
        /// Reports the token of the device on which push notifications will be received.
        /// </summary>
        public void ReportDeviceToken()
        {
            this.DeviceTokenUpdated?.Invoke(this, new PushNotificationServiceDeviceTokenUpdatedEventArgs(this.DeviceToken));
        }

        /// <summary>
        /// Raises events when a message is received.
        /// </summary>
        /// <param name="remoteMessage">Object representing the message received from Firebase Cloud Messaging.</param>
        internal void OnMessageReceived(RemoteMessage remoteMessage)
        {
            // The title falls back to a localized default, so a notification is never shown
            // without a title.
            var notification = remoteMessage?.GetNotification();
            var title = notification?.Title;

            if (string.IsNullOrWhiteSpace(title))
            {
                title = LocalizedResources.PushNotificationService_NotificationTitle;
            }

            string message = notification?.Body;

            if (string.IsNullOrWhiteSpace(message))
            {
                if (remoteMessage?.Data != null)
                {
                    var data = remoteMessage.Data;

                    // Fallback in-case the notification message is provided as a data element
                    if (data.ContainsKey(NotificationMessageKey))
                    {
                        data.TryGetValue(NotificationMessageKey, out message);
                    }
                }
            }

            // Always raise notification received event even without a title and/or message
            this.NotificationReceived?.Invoke(this, new PushNotificationServiceNotificationReceivedEventArgs());

            // The event above always fires, but a system notification is posted only when there is
            // message text.
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            Logger.Current.LogInformation($"PNS: Received push notification from: {remoteMessage.From}. Title: {title}. Message: {message}");

            this.ShowNotification(title, message);
        }

        /// <summary>
        /// Raises an event when device token is updated.
        /// </summary>
        internal void RaiseDeviceTokenUpdated()
        {
            this.DeviceTokenUpdated?.Invoke(this, new PushNotificationServiceDeviceTokenUpdatedEventArgs(this.DeviceToken));
        }

        /// <summary>
        /// Raises an event when notification is actioned.
        /// </summary>
        internal void RaiseNotificationActioned()
        {
            this.NotificationActioned?.Invoke(this, new PushNotificationServiceNotificationActionedEventArgs());
        }

        private void CreateNotificationChannels()
        {
            // Notification channels exist only from API 26. Older versions skip channel creation.
            if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.O)
            {
                return;
            }

            var channel = new NotificationChannel(DefaultNotificationChannelId, LocalizedResources.PushNotificationService_DefaultNotificationChannelName, NotificationImportance.High)
            {
                Description = LocalizedResources.PushNotificationService_DefaultNotificationChannelDescription
            };

            this.notificationManager.CreateNotificationChannel(channel);
        }

        private void ShowNotification(string title, string message)
        {
            // ClearTop reuses an existing instance of the target activity instead of stacking a
            // new one.
            var notificationIntent = new Intent(this.context, typeof(NotificationActionActivity));

            notificationIntent.AddFlags(ActivityFlags.ClearTop);
            notificationIntent.PutExtra(MainActivity.IsLaunchedFromNotificationKey, true);

            // Request code 0 and notification id 0 are fixed, so a new notification replaces the
            // previous one and reuses its pending intent slot.
            var notificationPendingIntent = PendingIntent.GetActivity(this.context, 0, notificationIntent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);
            var soundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

            var builder = new NotificationCompat.Builder(this.context, DefaultNotificationChannelId);

            // -1 is DEFAULT_ALL, which applies the default sound, vibration and lights.
            builder.SetDefaults(-1);
            builder.SetSmallIcon(Resource.Drawable.ic_notify);
            builder.SetAutoCancel(true);
            builder.SetContentTitle(title);
            builder.SetContentText(message);
            builder.SetTicker(message);
            builder.SetSound(soundUri);
            builder.SetContentIntent(notificationPendingIntent);
            // The high priority applies below API 26. From API 26 the channel's High importance
            // controls this instead.
            builder.SetPriority(NotificationCompat.PriorityHigh);

            var bigTextStyle = new NotificationCompat.BigTextStyle();

            bigTextStyle.BigText(message);

            builder.SetStyle(bigTextStyle);

            this.notificationManagerCompat.Notify(0, builder.Build());
        }
    }
}
