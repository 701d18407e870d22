/*
 * Holds the push device token and raises events when the token updates or when a notification is
 * received or actioned. Callers can also query asynchronously whether push is enabled, reset the
 * badge count and report the token.
 */
using System;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IPushNotificationService
    {
        event EventHandler<PushNotificationServiceDeviceTokenUpdatedEventArgs> DeviceTokenUpdated;
        event EventHandler<PushNotificationServiceNotificationActionedEventArgs> NotificationActioned;
        event EventHandler<PushNotificationServiceNotificationReceivedEventArgs> NotificationReceived;

        string DeviceToken { get; }

        Task<bool> GetIsEnabledAsync();

        void ResetBadgeCount();

        void ReportDeviceToken();
    }
}
