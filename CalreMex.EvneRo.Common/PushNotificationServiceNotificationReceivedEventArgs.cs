using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to access to information regarding the Push Notification service's NotificationReceived event.
    /// </summary>
    public class PushNotificationServiceNotificationReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="PushNotificationServiceNotificationReceivedEventArgs"/>.
        /// </summary>
        public PushNotificationServiceNotificationReceivedEventArgs()
        {
        }
    }
}
