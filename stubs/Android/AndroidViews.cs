// Stand-in of the Android host (Android.Graphics, Android.Views, Android.Widget, Android.Webkit of
// Xamarin.Android) for this project: plain objects holding what the app sets on them, no drawing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public static Color Transparent => new Color(0);

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static implicit operator int(Color color) => color.argb;

        public int ToArgb() => argb;
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public class LightingColorFilter : ColorFilter
    {
        public LightingColorFilter(int mul, int add)
        {
            Mul = mul;
            Add = add;
        }

        public int Mul { get; }
        public int Add { get; }
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A drawable resource; <see cref="Mutate"/> gives this user its own state.</summary>
    public class Drawable : Java.Lang.Object
    {
        private bool mutated;

        public Drawable(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }

        public int Alpha { get; set; } = 255;

        public ColorFilter ColorFilter { get; private set; }

        /// <summary>
        /// The first call in this stub returns a new Drawable that copies the resource, alpha and
        /// filter, and later calls return that copy. Android's Mutate returns the same drawable and
        /// gives it its own state.
        /// </summary>
        public Drawable Mutate()
        {
            if (mutated)
            {
                return this;
            }

            return new Drawable(ResourceId) { mutated = true, Alpha = Alpha, ColorFilter = ColorFilter };
        }

        public void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
    }
}

namespace Android.Views
{
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    public class MotionEvent : Java.Lang.Object
    {
        private MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            X = x;
            Y = y;
        }

        public MotionEventActions Action { get; }
        public float X { get; }
        public float Y { get; }

        /// <summary>
        /// The down time, event time and meta state are dropped in this stub. Android's MotionEvent
        /// keeps them as DownTime, EventTime and MetaState.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y);
    }

    public interface IViewParent
    {
    }

    public class View : Java.Lang.Object
    {
        private IOnTouchListener touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public IViewParent Parent { get; internal set; }

        public Color BackgroundColor { get; private set; }

        public virtual void SetBackgroundColor(Color color) => BackgroundColor = color;

        public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;

        /// <summary>A touch reaching the view: its touch listener first, else its own handling.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e) => (touchListener != null && touchListener.OnTouch(this, e)) || OnTouchEvent(e);

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        /// <summary>
        /// This stub adds a child that already has a parent. Android throws IllegalStateException
        /// in that case.
        /// </summary>
        public void AddView(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            if (children.Remove(child))
            {
                child.Parent = null;
            }
        }
    }

    /// <summary>The activity's window.</summary>
    public class Window : Java.Lang.Object
    {
        public Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }
        public float LineSpacingExtra { get; private set; }
        public float LineSpacingMultiplier { get; private set; } = 1f;

        public void SetLineSpacing(float add, float mult)
        {
            LineSpacingExtra = add;
            LineSpacingMultiplier = mult;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public event EventHandler Click;

        /// <summary>The person taps the button.</summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context)
        {
        }

        public bool StackFromBottom { get; set; }
    }
}

namespace Android.Webkit
{
    using Android.Views;

    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>The web views' shared cookie store.</summary>
    public class CookieManager : Java.Lang.Object
    {
        private readonly Dictionary<string, string> cookies = new Dictionary<string, string>();

        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>
        /// The whole value stored for the URL is replaced here. Android parses the value as one
        /// cookie and keeps the URL's other cookies.
        /// </summary>
        public void SetCookie(string url, string value)
        {
            lock (cookies)
            {
                cookies[url] = value;
            }
        }

        public bool HasCookies()
        {
            lock (cookies)
            {
                return cookies.Count > 0;
            }
        }

        public void RemoveAllCookies(IValueCallback callback)
        {
            lock (cookies)
            {
                cookies.Clear();
            }

            // The callback always gets null in this stub. Android passes a Boolean that tells
            // whether any cookies were removed.
            callback?.OnReceiveValue(null);
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; } = false;
        public bool DomStorageEnabled { get; set; } = false;
    }

    public class WebView : View
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string BaseUrl { get; private set; }

        public string Data { get; private set; }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            BaseUrl = baseUrl;
            Data = data;
        }
    }
}
