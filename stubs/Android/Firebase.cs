// Stand-in of the Android host (Firebase Instance ID and Cloud Messaging bindings) for this project:
// the device's registration token, and messages a caller delivers as the push service would.
using System.Collections.Generic;

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        private static readonly object Gate = new object();
        private string token;

        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>This installation's registration token, issued on first use.</summary>
        public string Token
        {
            get
            {
                lock (Gate)
                {
                    return token ??= System.Guid.NewGuid().ToString("N");
                }
            }
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification notification;

        public RemoteMessage(string from, string title, string body, IDictionary<string, string> data)
        {
            From = from;
            notification = title == null && body == null ? null : new Notification(title, body);
            Data = data ?? new Dictionary<string, string>();
        }

        public string From { get; }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            public Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }
    }
}
