/*
 * Holds a notification text, its recipients, and flags for delivery by mobile app, SMS, email and
 * voice and for limiting delivery to work devices.
 */
using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Entities
{
    public class SendNotificationRequest
    {
        public IList<string> Recipients { get; set; }

        public string Message { get; set; }

        public bool SendMobileAppNotification { get; set; }

        public bool SendSmsNotification { get; set; }

        public bool SendEmailNotification { get; set; }

        public bool SendVoiceNotification { get; set; }

        public bool SendToWorkDevicesOnly { get; set; }
    }
}
