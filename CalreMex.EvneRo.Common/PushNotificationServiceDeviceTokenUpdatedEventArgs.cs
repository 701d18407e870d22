using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to access to information regarding the Push Notification service's DeviceTokenUpdated event.
    /// </summary>
    public class PushNotificationServiceDeviceTokenUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="PushNotificationServiceDeviceTokenUpdatedEventArgs"/>.
        /// </summary>
        /// <param name="deviceToken">Device Token for Notifications.</param>
        public PushNotificationServiceDeviceTokenUpdatedEventArgs(string deviceToken)
        {
            // The token is stored without validation, so null or empty strings are passed to
            // handlers exactly as the service supplied them.
            DeviceToken = deviceToken;
        }

        /// <summary>
        /// Indicates the device's new device token.
        /// </summary>
        public string DeviceToken { get; }
    }
}
