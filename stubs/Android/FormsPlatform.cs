// Stand-in of the Android host (Xamarin.Forms.Platform.Android: Forms.Init, FormsAppCompatActivity, renderers)
// for this project. It runs Xamarin.Forms headless: platform services for the real Xamarin.Forms package,
// the application's lifecycle, and pages' Appearing/Disappearing as they are shown and hidden (what the
// real renderers do when pages reach the screen).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AndroidX.AppCompat.App;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using AContext = Android.Content.Context;
using ABundle = Android.OS.Bundle;
using AConfiguration = Android.Content.Res.Configuration;
using AOrientation = Android.Content.Res.Orientation;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static string[] flags = new string[0];

        public static bool IsInitialized { get; private set; }

        public static AContext Context { get; private set; }

        public static void SetFlags(params string[] flags) => Forms.flags = flags ?? new string[0];

        /// <summary>Sets Xamarin.Forms' platform services and registers the renderers the app exports.</summary>
        public static void Init(AContext activity, ABundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices(activity);
            Device.Info = new AndroidDeviceInfo(activity);
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(flags);
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            ResourceManager.Init(activity.GetType().Assembly);
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }

        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : base(handler, target, supportedVisuals)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The Forms activity: LoadApplication makes the app current and shows its main page; pages then get
    /// Appearing/Disappearing as navigation shows and hides them; OnStart/OnStop reach the application.
    /// </summary>
    public class FormsAppCompatActivity : AppCompatActivity
    {
        private readonly HashSet<NavigationPage> hooked = new HashSet<NavigationPage>();
        private Application application;
        private bool started;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        public override void OnBackPressed()
        {
            var top = TopPage();
            if (top != null && top.SendBackButtonPressed())
            {
                return;
            }

            base.OnBackPressed();
        }

        public override void OnConfigurationChanged(AConfiguration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            if (Device.Info != null)
            {
                Device.Info.CurrentOrientation = newConfig.Orientation == AOrientation.Landscape ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
            }
        }

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Application.Current = application;
            application.PropertyChanging += OnApplicationPropertyChanging;
            application.PropertyChanged += OnApplicationPropertyChanged;
            application.ModalPushed += OnModalPushed;
            application.ModalPopped += OnModalPopped;
            Show(TopPage());
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (application == null)
            {
                return;
            }

            if (started)
            {
                application.SendResume();
                return;
            }

            started = true;
            application.SendStart();
        }

        protected override void OnStop()
        {
            base.OnStop();
            application?.SendSleep();
        }

        private Page TopPage()
        {
            var mainPage = application?.MainPage;
            var modals = mainPage?.Navigation.ModalStack;
            return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : mainPage;
        }

        private bool IsShown(Page page)
        {
            for (var shown = TopPage(); shown != null; shown = (shown as IPageContainer<Page>)?.CurrentPage)
            {
                if (shown == page)
                {
                    return true;
                }
            }

            return false;
        }

        private void Show(Page page)
        {
            for (var container = page; container != null; container = (container as IPageContainer<Page>)?.CurrentPage)
            {
                if (container is NavigationPage navigationPage && hooked.Add(navigationPage))
                {
                    navigationPage.Pushed += OnPushed;
                    navigationPage.Popped += OnPopped;
                    navigationPage.PoppedToRoot += OnPoppedToRoot;
                }
            }

            MainThreadSynchronizationContext.Run(() => page?.SendAppearing());
        }

        private void OnApplicationPropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
            {
                TopPage()?.SendDisappearing();
            }
        }

        private void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
            {
                Show(TopPage());
            }
        }

        private void OnModalPushed(object sender, ModalPushedEventArgs e)
        {
            var modals = application.MainPage?.Navigation.ModalStack;
            var below = modals != null && modals.Count > 1 ? modals[modals.Count - 2] : application.MainPage;
            below?.SendDisappearing();
            Show(e.Modal);
        }

        private void OnModalPopped(object sender, ModalPoppedEventArgs e)
        {
            e.Modal.SendDisappearing();
            Show(TopPage());
        }

        private void OnPushed(object sender, NavigationEventArgs e)
        {
            var navigationPage = (NavigationPage)sender;
            if (!IsShown(navigationPage))
            {
                return;
            }

            var stack = navigationPage.Navigation.NavigationStack;
            if (stack.Count > 1)
            {
                stack[stack.Count - 2].SendDisappearing();
            }

            Show(e.Page);
        }

        private void OnPopped(object sender, NavigationEventArgs e)
        {
            var navigationPage = (NavigationPage)sender;
            if (!IsShown(navigationPage))
            {
                return;
            }

            e.Page.SendDisappearing();
            Show(navigationPage.CurrentPage);
        }

        private void OnPoppedToRoot(object sender, NavigationEventArgs e)
        {
            var navigationPage = (NavigationPage)sender;
            if (!IsShown(navigationPage))
            {
                return;
            }

            foreach (var page in (e as PoppedToRootEventArgs)?.PoppedPages ?? new[] { e.Page })
            {
                page.SendDisappearing();
            }

            Show(navigationPage.CurrentPage);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    /// <summary>Holds a Forms element and follows its property changes.</summary>
    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup where TElement : VisualElement
    {
        protected VisualElementRenderer(AContext context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            }

            Element = element;
            if (element != null)
            {
                element.PropertyChanged += OnElementPropertyChanged;
            }

            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
            }

            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(AContext context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
            {
                RemoveView(Control);
            }

            Control = control;
            AddView(control);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Control?.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(AContext context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new global::Android.Widget.ListView(Context));
            }
        }
    }

    /// <summary>
    /// Only the Label's Text reaches the TextView in this renderer. The real LabelRenderer also
    /// applies text color, font, alignment and the other Label properties.
    /// </summary>
    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(AContext context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                SetNativeControl(new global::Android.Widget.TextView(Context));
            }

            if (Control != null && e.NewElement != null)
            {
                Control.Text = e.NewElement.Text;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName && Control != null)
            {
                Control.Text = Element.Text;
            }
        }
    }

    /// <summary>Finds the app's drawables by name in its generated Resource class.</summary>
    public static class ResourceManager
    {
        public static Type DrawableClass { get; set; }

        public static void Init(Assembly masterAssembly)
        {
            DrawableClass = masterAssembly.GetTypes().FirstOrDefault(t => t.Name == "Drawable" && t.DeclaringType?.Name == "Resource");
        }

        public static global::Android.Graphics.Drawables.Drawable GetDrawable(AContext context, string name)
        {
            var field = DrawableClass?.GetField(Path.GetFileNameWithoutExtension(name), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            var id = field == null ? 0 : (int)field.GetValue(null);
            return id == 0 ? null : new global::Android.Graphics.Drawables.Drawable(id);
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));
    }

    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        private readonly AContext context;

        public AndroidDeviceInfo(AContext context)
        {
            this.context = context;
            CurrentOrientation = context.Resources.Configuration.Orientation == AOrientation.Landscape ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(context.Resources.DisplayMetrics.WidthPixels, context.Resources.DisplayMetrics.HeightPixels);

        public override Size ScaledScreenSize => new Size(PixelScreenSize.Width / ScalingFactor, PixelScreenSize.Height / ScalingFactor);

        public override double ScalingFactor => context.Resources.DisplayMetrics.Density;
    }

    internal sealed class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(NamedSize.Large);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(NamedSize.Subtitle);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(NamedSize.Body);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(NamedSize.Caption);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(NamedSize.Default);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(NamedSize.Small);
            return resources;
        }

        private static Style LabelStyle(NamedSize size) =>
            new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = AndroidPlatformServices.NamedSize(size) } } };
    }

    /// <summary>
    /// The main thread's SynchronizationContext: what runs "on the main thread" runs with it current, and work
    /// posted to it (await continuations) runs on a pool thread with it current again, as on the UI thread.
    /// </summary>
    internal sealed class MainThreadSynchronizationContext : SynchronizationContext
    {
        private static readonly MainThreadSynchronizationContext Instance = new MainThreadSynchronizationContext();

        public static void Run(Action action)
        {
            var callerContext = Current;
            SetSynchronizationContext(Instance);
            try
            {
                action();
            }
            finally
            {
                SetSynchronizationContext(callerContext);
            }
        }

        public override void Post(SendOrPostCallback d, object state) => ThreadPool.QueueUserWorkItem(_ => Run(() => d(state)));

        public override SynchronizationContext CreateCopy() => this;
    }

    /// <summary>Xamarin.Forms' platform services, headless: the main thread is whichever thread calls.</summary>
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly AContext context;

        public AndroidPlatformServices(AContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// This is always false in this stub, so Device.BeginInvokeOnMainThread never defers. The
        /// real service compares the calling thread's looper with the main looper.
        /// </summary>
        public bool IsInvokeRequired => false;

        /// <summary>
        /// This is always Light in this stub. The real service reads the night mode from the
        /// configuration's UI mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public static double NamedSize(NamedSize size)
        {
            switch (size)
            {
                case Xamarin.Forms.NamedSize.Micro: return 10;
                case Xamarin.Forms.NamedSize.Medium: return 17;
                case Xamarin.Forms.NamedSize.Large: return 22;
                case Xamarin.Forms.NamedSize.Body: return 16;
                case Xamarin.Forms.NamedSize.Caption: return 12;
                case Xamarin.Forms.NamedSize.Header: return 96;
                case Xamarin.Forms.NamedSize.Title: return 24;
                case Xamarin.Forms.NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>Runs the action at once, under the main thread's SynchronizationContext (not the caller's), as on Android.</summary>
        public void BeginInvokeOnMainThread(Action action) => MainThreadSynchronizationContext.Run(action);

        public Ticker CreateTicker() => new AndroidTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => NamedSize(size);

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new AndroidIsolatedStorageFile();

        public void OpenUriAction(Uri uri)
        {
            var intent = new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString()));
            intent.AddFlags(global::Android.Content.ActivityFlags.NewTask);
            global::Android.App.Application.Context.StartActivity(intent);
        }

        /// <summary>
        /// The callback runs on a thread-pool thread here, and each run is timed from the end of
        /// the last one. The real service posts the callback to the main thread's handler.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    timer.Dispose();
                }
            }, null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => (context as global::Android.App.Activity)?.Finish();

        /// <summary>
        /// Every element measures as zero by zero in this stub. The real service measures the
        /// element's native view through its renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    internal sealed class AndroidTicker : Ticker
    {
        private Timer timer;

        /// <summary>
        /// Here the signals come from a thread-pool timer every 16 milliseconds, off the main
        /// thread. The real ticker is driven by an Android animator on the main thread.
        /// </summary>
        protected override void EnableTimer() => timer = new Timer(_ => SendSignals(-1), null, 0, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    internal sealed class AndroidIsolatedStorageFile : IIsolatedStorageFile
    {
        private static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), ".isolated-storage");

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        private static string Full(string path) => Path.Combine(Root, path);
    }
}
