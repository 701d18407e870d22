// Stand-in of the Android host (AndroidX.AppCompat and AndroidX.Core bindings) for this project:
// dialogs wait for the person's choice, notifications go to the device's NotificationManager.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }

    /// <summary>
    /// An alert dialog. The person's choice is made through <see cref="GetButton"/>(...).PerformClick(),
    /// <see cref="ClickItem"/> or <see cref="Dialog.OnBackPressed"/>.
    /// </summary>
    public class AlertDialog : Dialog
    {
        private readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();
        private EventHandler<DialogClickEventArgs> itemHandler;

        private AlertDialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public string Title { get; private set; }

        public string Message { get; private set; }

        public IList<string> Items { get; private set; } = new string[0];

        /// <summary>
        /// The buttons exist as soon as Create returns in this stub. In Android, GetButton gives
        /// null until the dialog has been shown.
        /// </summary>
        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var button) ? button : null;

        /// <summary>The person picks the list item at <paramref name="which"/>.</summary>
        public void ClickItem(int which)
        {
            if (which < 0 || which >= Items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(which));
            }

            PerformDialogClick(() => itemHandler?.Invoke(this, new DialogClickEventArgs(which)));
        }

        private void AddButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Text = text };
            button.Click += (sender, e) => PerformDialogClick(() => handler?.Invoke(this, new DialogClickEventArgs((int)which)));
            buttons[(int)which] = button;
        }

        public class Builder
        {
            private readonly Context context;
            private readonly List<(DialogButtonType Which, string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new List<(DialogButtonType, string, EventHandler<DialogClickEventArgs>)>();
            private string title;
            private string message;
            private bool cancelable = true;
            private IDialogInterfaceOnDismissListener dismissListener;
            private string[] items;
            private EventHandler<DialogClickEventArgs> itemHandler;

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                this.cancelable = cancelable;
                return this;
            }

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener onDismissListener)
            {
                dismissListener = onDismissListener;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add((DialogButtonType.Positive, text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add((DialogButtonType.Negative, text, handler));
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                itemHandler = handler;
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context) { Title = title, Message = message, itemHandler = itemHandler };
                dialog.Items = items ?? new string[0];
                dialog.SetCancelable(cancelable);
                dialog.SetOnDismissListener(dismissListener);
                foreach (var button in buttons)
                {
                    dialog.AddButton(button.Which, button.Text, button.Handler);
                }

                return dialog;
            }
        }
    }
}

namespace AndroidX.Core.Content
{
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>A content URI for the file; the authority must be a provider the manifest declares.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (!Context.Manifest.HasProvider(authority))
            {
                throw new ArgumentException("Couldn't find meta-data for provider with authority " + authority);
            }

            // The path here is always files/ followed by the escaped file name, and the file's
            // folder is not checked. The real FileProvider builds the path from the roots in the
            // provider's paths XML and throws for a file outside them.
            return Android.Net.Uri.Parse("content://" + authority + "/files/" + Uri.EscapeDataString(file.Name));
        }
    }
}

namespace AndroidX.Core.App
{
    public class NotificationManagerCompat : Java.Lang.Object
    {
        private readonly NotificationManager notificationManager;

        private NotificationManagerCompat(NotificationManager notificationManager)
        {
            this.notificationManager = notificationManager;
        }

        /// <summary>
        /// The context argument is ignored in this stub, which always uses Application.Context. The
        /// real From uses the given context.
        /// </summary>
        public static NotificationManagerCompat From(Context context) =>
            new NotificationManagerCompat((NotificationManager)Application.Context.GetSystemService(Context.NotificationService));

        public bool AreNotificationsEnabled() => notificationManager.AreNotificationsEnabled();

        public void Notify(int id, Notification notification) => notificationManager.Notify(id, notification);
    }

    public static class NotificationCompat
    {
        public const int PriorityHigh = 1;

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification notification);
        }

        public class BigTextStyle : Style
        {
            private string bigText;

            public BigTextStyle BigText(string cs)
            {
                bigText = cs;
                return this;
            }

            internal override void Apply(Notification notification) => notification.Extras.PutString(Notification.ExtraBigText, bigText);
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();
            private Style style;

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetDefaults(int defaults)
            {
                notification.Defaults = defaults;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.Icon = icon;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Extras.PutString(Notification.ExtraTitle, title);
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Extras.PutString(Notification.ExtraText, text);
                return this;
            }

            public Builder SetTicker(string tickerText)
            {
                notification.TickerText = tickerText;
                return this;
            }

            public Builder SetSound(Android.Net.Uri sound)
            {
                notification.Sound = sound;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetPriority(int priority)
            {
                notification.Priority = priority;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                this.style = style;
                return this;
            }

            public Notification Build()
            {
                style?.Apply(notification);
                return notification;
            }
        }
    }
}
