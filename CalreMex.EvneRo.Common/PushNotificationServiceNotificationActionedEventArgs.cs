using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to access to information regarding the Push Notification service's NotificationActioned event.
    /// </summary>
    public class PushNotificationServiceNotificationActionedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="PushNotificationServiceNotificationActionedEventArgs"/>.
        /// </summary>
        public PushNotificationServiceNotificationActionedEventArgs()
        {
        }
    }
}
