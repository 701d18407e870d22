// Stand-in of the Android host (Android.App, Android.Content, Android.OS, Android.Net, Android.Telephony,
// Android.Provider, Android.Media, Android.Util, Android.Runtime of Xamarin.Android) for this project:
// only the members the app calls. The system services hold the device's state; a caller (a test or the
// launcher) changes that state as a person or the system would, and the stand-in decides nothing itself.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public float Density { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }

    public class AndroidRuntimeException : Exception
    {
        public AndroidRuntimeException(string message) : base(message)
        {
        }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        O = 26,
        Tiramisu = 33
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Settable here so the version can be changed. On a device, Build.VERSION.SdkInt and
            /// Release are read-only and report the real system.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;
            public static string Release { get; set; } = "13";
        }
    }

    /// <summary>A mapping from string keys to values.</summary>
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ICollection<string> KeySet() => values.Keys.ToList();

        public bool GetBoolean(string key) => GetBoolean(key, false);

        public bool GetBoolean(string key, bool defaultValue) => values.TryGetValue(key, out var value) && value is bool b ? b : defaultValue;

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value as string : null;

        public void PutBoolean(string key, bool value) => values[key] = value;

        public void PutString(string key, string value) => values[key] = value;
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string text;

        private Uri(string text, string scheme, string schemeSpecificPart)
        {
            this.text = text;
            Scheme = scheme;
            SchemeSpecificPart = schemeSpecificPart;
        }

        public string Scheme { get; }

        public string SchemeSpecificPart { get; }

        public static Uri Parse(string uriString)
        {
            var colon = uriString.IndexOf(':');
            return colon > 0 ? new Uri(uriString, uriString.Substring(0, colon), uriString.Substring(colon + 1)) : new Uri(uriString, null, uriString);
        }

        /// <summary>
        /// On Android, Uri.fromParts throws NullPointerException for a null scheme or ssp. Here a
        /// null ssp becomes an empty part, and a null scheme gives text that starts with a colon.
        /// </summary>
        public static Uri FromParts(string scheme, string ssp, string fragment)
        {
            var text = scheme + ":" + System.Uri.EscapeDataString(ssp ?? string.Empty) + (fragment == null ? string.Empty : "#" + System.Uri.EscapeDataString(fragment));
            return new Uri(text, scheme, ssp);
        }

        public override string ToString() => text;
    }

    public class Network : Java.Lang.Object
    {
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
    }

    /// <summary>The device's connectivity; <see cref="SetConnected"/> is the network coming and going.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        private readonly List<NetworkCallback> callbacks = new List<NetworkCallback>();
        private readonly Network network = new Network();
        private bool connected = true;

        public NetworkInfo ActiveNetworkInfo => connected ? new NetworkInfo { IsConnected = true } : null;

        /// <summary>
        /// Android delivers OnAvailable later, on its own connectivity thread. Here it runs inside
        /// this call, on the caller's thread, before the method returns.
        /// </summary>
        public void RegisterDefaultNetworkCallback(NetworkCallback networkCallback)
        {
            lock (callbacks)
            {
                callbacks.Add(networkCallback);
            }

            if (connected)
            {
                networkCallback.OnAvailable(network);
            }
        }

        public void SetConnected(bool isConnected)
        {
            if (connected == isConnected)
            {
                return;
            }

            connected = isConnected;
            NetworkCallback[] current;
            lock (callbacks)
            {
                current = callbacks.ToArray();
            }

            foreach (var callback in current)
            {
                if (isConnected)
                {
                    callback.OnAvailable(network);
                }
                else
                {
                    callback.OnLost(network);
                }
            }
        }

        public class NetworkCallback : Java.Lang.Object
        {
            public virtual void OnAvailable(Network network)
            {
            }

            public virtual void OnLost(Network network)
            {
            }
        }
    }
}

namespace Android.Telephony
{
    public enum PhoneType
    {
        None = 0,
        Gsm = 1,
        Cdma = 2,
        Sip = 3
    }

    public class TelephonyManager : Java.Lang.Object
    {
        public PhoneType PhoneType { get; set; } = PhoneType.Gsm;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4
    }

    public static class RingtoneManager
    {
        /// <summary>
        /// Android returns null for a type other than ringtone, notification or alarm. Here every
        /// other value gives the ringtone URI.
        /// </summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) =>
            Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Notification ? "notification_sound" : type == RingtoneType.Alarm ? "alarm_alert" : "ringtone"));
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Locale = 0x4,
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2
    }

    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public Java.Util.Locale Locale { get; set; }
        public int ScreenWidthDp { get; set; }
        public int ScreenHeightDp { get; set; }
    }

    /// <summary>The device's resources: screen metrics and configuration, shared by every context.</summary>
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = CreateSystem();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public Configuration Configuration { get; } = new Configuration();

        /// <summary>Turns the device: swaps the screen's sides and sets the orientation (the caller then tells the activity).</summary>
        public void Rotate(Orientation orientation)
        {
            if (Configuration.Orientation == orientation)
            {
                return;
            }

            Configuration.Orientation = orientation;
            (DisplayMetrics.WidthPixels, DisplayMetrics.HeightPixels) = (DisplayMetrics.HeightPixels, DisplayMetrics.WidthPixels);
            (Configuration.ScreenWidthDp, Configuration.ScreenHeightDp) = (Configuration.ScreenHeightDp, Configuration.ScreenWidthDp);
        }

        private static Resources CreateSystem()
        {
            var resources = new Resources();
            resources.DisplayMetrics.Density = 2.625f;
            resources.DisplayMetrics.WidthPixels = 1080;
            resources.DisplayMetrics.HeightPixels = 2340;
            resources.Configuration.ScreenWidthDp = (int)(1080 / 2.625f);
            resources.Configuration.ScreenHeightDp = (int)(2340 / 2.625f);
            var culture = CultureInfo.CurrentUICulture.Name;
            resources.Configuration.Locale = new Java.Util.Locale(string.IsNullOrEmpty(culture) ? "en-US" : culture);
            return resources;
        }
    }
}

namespace Android.Content
{
    /// <summary>Where the app runs; system services are the device's single instances.</summary>
    public class Context : Java.Lang.Object
    {
        public const string TelephonyService = "phone";
        public const string ClipboardService = "clipboard";
        public const string NotificationService = "notification";
        public const string ConnectivityService = "connectivity";
        public const string RestrictionsService = "restrictions";

        private static readonly Dictionary<string, object> SystemServices = new Dictionary<string, object>
        {
            [TelephonyService] = new Android.Telephony.TelephonyManager(),
            [ClipboardService] = new ClipboardManager(),
            [NotificationService] = new Android.App.NotificationManager(),
            [ConnectivityService] = new Android.Net.ConnectivityManager(),
            [RestrictionsService] = new RestrictionsManager(),
        };

        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> Receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();

        /// <summary>Every intent the device was asked to start, oldest first (what the person would see open).</summary>
        public static ConcurrentQueue<Intent> StartedActivities { get; } = new ConcurrentQueue<Intent>();

        public virtual Resources Resources => Resources.System;

        public virtual string PackageName => Manifest.PackageName;

        public object GetSystemService(string name) => SystemServices.TryGetValue(name, out var service) ? service : null;

        /// <summary>
        /// Starts an activity: an activity class of the app is created and run through its lifecycle,
        /// any other intent is handed to the device (recorded in <see cref="StartedActivities"/>).
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            // Android starts activities asynchronously and throws ActivityNotFoundException when
            // no app handles an intent. Here an app activity is created and run through OnCreate
            // and OnStart before this call returns, and an intent that nothing handles is only
            // queued.
            if (!(this is Android.App.Activity) && (intent.Flags & ActivityFlags.NewTask) == 0)
            {
                throw new AndroidRuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            }

            StartedActivities.Enqueue(intent);
            if (intent.ComponentType == null || !typeof(Android.App.Activity).IsAssignableFrom(intent.ComponentType))
            {
                return;
            }

            var activity = (Android.App.Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
            }
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers)
            {
                Receivers.Add((receiver, filter, this));
            }

            // Android returns the current sticky broadcast that matches the filter, if there is
            // one. Here the result is always null.
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers)
            {
                Receivers.RemoveAll(r => r.Receiver == receiver);
            }
        }

        /// <summary>
        /// Android delivers broadcasts asynchronously on each receiver's main thread. Here
        /// OnReceive runs on the caller's thread, in registration order, before SendBroadcast
        /// returns.
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
            List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> matching;
            lock (Receivers)
            {
                matching = Receivers.Where(r => r.Filter.HasAction(intent.Action)).ToList();
            }

            foreach (var registration in matching)
            {
                registration.Receiver.OnReceive(registration.Context, intent);
            }
        }

        /// <summary>The installed package's manifest (AndroidManifest.xml beside the app), as the system reads it.</summary>
        internal static class Manifest
        {
            private static readonly Lazy<XDocument> Document = new Lazy<XDocument>(() =>
            {
                var path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
                return File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("manifest"));
            });

            private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

            public static string PackageName => (string)Document.Value.Root.Attribute("package") ?? "app";

            public static bool HasProvider(string authority) =>
                Document.Value.Descendants("provider").Any(p => ((string)p.Attribute(AndroidNs + "authorities") ?? string.Empty).Split(';').Contains(authority));
        }
    }

    public class ContextWrapper : Context
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTop = 0x4000000,
        NewTask = 0x10000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionApplicationRestrictionsChanged = "android.intent.action.APPLICATION_RESTRICTIONS_CHANGED";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// packageContext is ignored here. On Android the component is built from the context's
        /// package and the class name; here only the type is kept.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public ActivityFlags Flags { get; private set; }

        /// <summary>The activity class the intent names (its component), or null.</summary>
        public Type ComponentType { get; }

        /// <summary>The extras, or null when none were put.</summary>
        public Bundle Extras { get; private set; }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            (Extras ??= new Bundle()).PutBoolean(name, value);
            return this;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        public bool HasAction(string action) => actions.Contains(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ClipData : Java.Lang.Object
    {
        private readonly Item item;

        private ClipData(string label, Item item)
        {
            Label = label;
            this.item = item;
        }

        public string Label { get; }

        public static ClipData NewPlainText(string label, string text) => new ClipData(label, new Item(text));

        /// <summary>
        /// Android reports a bad index with a Java IndexOutOfBoundsException. Here it is
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Item GetItemAt(int index) => index == 0 ? item : throw new ArgumentOutOfRangeException(nameof(index));

        public class Item : Java.Lang.Object
        {
            public Item(string text)
            {
                Text = text;
            }

            public string Text { get; }
        }
    }

    public class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip { get; set; }
    }

    /// <summary>The app restrictions a device manager (MDM) has set for this app.</summary>
    public class RestrictionsManager : Java.Lang.Object
    {
        private Bundle restrictions = new Bundle();

        public Bundle ApplicationRestrictions => restrictions;

        /// <summary>What the device manager does: replaces the restrictions and broadcasts the change.</summary>
        public void SetApplicationRestrictions(Bundle newRestrictions)
        {
            restrictions = newRestrictions ?? new Bundle();
            Android.App.Application.Context.SendBroadcast(new Intent(Intent.ActionApplicationRestrictionsChanged));
        }
    }

    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1
    }

    public interface IDialogInterface
    {
        void Cancel();

        void Dismiss();
    }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool NoHistory { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    /// <summary>The application object; <see cref="Context"/> is the process-wide application context.</summary>
    public class Application : ContextWrapper
    {
        public static Context Context { get; } = new Application();
    }

    /// <summary>
    /// An activity. The system drives its lifecycle through PerformCreate, PerformStart and PerformStop
    /// (what a device does when the app is launched, shown and hidden).
    /// </summary>
    public class Activity : ContextWrapper
    {
        public Intent Intent { get; set; }

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public bool IsFinishing { get; private set; }

        /// <summary>
        /// On Android, finishing also runs the activity's pause, stop and destroy callbacks. Here
        /// Finish only sets IsFinishing, and OnStop runs only through PerformStop.
        /// </summary>
        public void Finish() => IsFinishing = true;

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void PerformStart() => OnStart();

        public void PerformStop() => OnStop();

        public virtual void OnBackPressed() => Finish();

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnUserInteraction()
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }
    }

    public class Service : ContextWrapper
    {
    }

    /// <summary>
    /// A dialog on screen. It stays until the person chooses (a caller presses a button, picks an item,
    /// or goes back); as on Android, the dismiss listener runs after the click handler that dismissed it.
    /// </summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private static readonly List<Dialog> Showing = new List<Dialog>();
        private IDialogInterfaceOnDismissListener dismissListener;
        private bool inClick;
        private bool dismissPending;

        /// <summary>The top dialog on screen, or null.</summary>
        public static Dialog Current
        {
            get
            {
                lock (Showing)
                {
                    return Showing.LastOrDefault();
                }
            }
        }

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        /// <summary>Waits until a dialog is on screen and returns it (null after the timeout).</summary>
        public static Dialog WaitForCurrent(TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            lock (Showing)
            {
                while (Showing.Count == 0)
                {
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(Showing, left))
                    {
                        break;
                    }
                }

                return Showing.LastOrDefault();
            }
        }

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;

        public virtual void Show()
        {
            lock (Showing)
            {
                if (IsShowing)
                {
                    return;
                }

                IsShowing = true;
                Showing.Add(this);
                Monitor.PulseAll(Showing);
            }
        }

        public void Cancel() => Dismiss();

        public void Dismiss()
        {
            lock (Showing)
            {
                if (!IsShowing)
                {
                    return;
                }

                IsShowing = false;
                Showing.Remove(this);
            }

            if (inClick)
            {
                dismissPending = true;
                return;
            }

            // Outside a click, the listener runs inside Dismiss on the caller's thread. Android
            // instead posts it to the dialog's main-thread handler, so it runs later.
            dismissListener?.OnDismiss(this);
        }

        /// <summary>The person presses back while the dialog shows.</summary>
        public void OnBackPressed()
        {
            if (Cancelable)
            {
                Cancel();
            }
        }

        /// <summary>Runs a click handler, then dismisses the dialog and runs the dismiss listener afterwards.</summary>
        protected void PerformDialogClick(Action click)
        {
            inClick = true;
            try
            {
                click();
                Dismiss();
            }
            finally
            {
                inClick = false;
            }

            if (dismissPending)
            {
                dismissPending = false;
                dismissListener?.OnDismiss(this);
            }
        }
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";
        public const string ExtraBigText = "android.bigText";

        public string ChannelId { get; set; }
        public int Icon { get; set; }
        public string TickerText { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public Android.Net.Uri Sound { get; set; }
        public int Defaults { get; set; }
        public int Priority { get; set; }
        public bool AutoCancel { get; set; }
        public Bundle Extras { get; } = new Bundle();
    }

    /// <summary>The status bar: channels and the notifications posted and not yet removed.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly ConcurrentDictionary<string, NotificationChannel> channels = new ConcurrentDictionary<string, NotificationChannel>();
        private readonly ConcurrentDictionary<int, Notification> active = new ConcurrentDictionary<int, Notification>();

        /// <summary>Whether the person allows this app's notifications (in the system settings).</summary>
        public bool NotificationsEnabled { get; set; } = true;

        public IReadOnlyDictionary<int, Notification> ActiveNotifications => active;

        public bool AreNotificationsEnabled() => NotificationsEnabled;

        public void CreateNotificationChannel(NotificationChannel channel) => channels[channel.Id] = channel;

        public NotificationChannel GetNotificationChannel(string channelId) => channels.TryGetValue(channelId, out var channel) ? channel : null;

        /// <summary>Posts a notification; from Android 8 one without an existing channel is dropped, as are all when notifications are off.</summary>
        public void Notify(int id, Notification notification)
        {
            if (!NotificationsEnabled || ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.O && GetNotificationChannel(notification.ChannelId) == null))
            {
                return;
            }

            active[id] = notification;
        }

        public void Cancel(int id) => active.TryRemove(id, out _);

        /// <summary>The person taps a notification: an auto-cancel one is removed and its content intent is sent.</summary>
        public void Tap(int id)
        {
            if (!active.TryGetValue(id, out var notification))
            {
                return;
            }

            if (notification.AutoCancel)
            {
                Cancel(id);
            }

            notification.ContentIntent?.Send();
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        Immutable = 0x4000000,
        UpdateCurrent = 0x8000000
    }

    public class PendingIntent : Java.Lang.Object
    {
        private readonly Context context;
        private bool used;

        private PendingIntent(Context context, Intent intent, PendingIntentFlags flags)
        {
            this.context = context;
            Intent = intent;
            Flags = flags;
        }

        public Intent Intent { get; }

        public PendingIntentFlags Flags { get; }

        /// <summary>
        /// requestCode is ignored and each call returns a new object. Android returns the existing
        /// pending intent for an equal intent and request code, and UpdateCurrent then replaces its
        /// extras. For apps targeting Android 12 or later, Android also throws
        /// IllegalArgumentException unless FLAG_IMMUTABLE or FLAG_MUTABLE is set.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, flags);

        /// <summary>Starts the activity as its creator would; a one-shot intent can be sent once.</summary>
        public void Send()
        {
            if (used && (Flags & PendingIntentFlags.OneShot) != 0)
            {
                // Android throws PendingIntent.CanceledException when a used one-shot intent is
                // sent again. This stub throws InvalidOperationException instead.
                throw new InvalidOperationException("CanceledException: the one-shot pending intent was already sent.");
            }

            used = true;
            context.StartActivity(Intent);
        }
    }
}
