using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Services;
using CalreMex.EvneRo.Forms.Views;
using CalreMex.EvneRo.Localization;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>
    /// Does what a person does with the app started from MainActivity: reads the page on screen, types
    /// into its entries, taps its buttons and list items, and answers its popups.
    /// </summary>
    internal static class AppDriver
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        /// <summary>The page on screen: the top modal page, else the navigation stack's current page.</summary>
        public static Page CurrentPage
        {
            get
            {
                var mainPage = Xamarin.Forms.Application.Current?.MainPage;
                var page = mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
                while (page is NavigationPage navigationPage)
                {
                    page = navigationPage.CurrentPage;
                }

                return page;
            }
        }

        /// <summary>Looks again until <paramref name="condition"/> holds; a look that fails while the screen is changing counts as not yet.</summary>
        public static bool WaitFor(Func<bool> condition) => SpinWait.SpinUntil(() =>
        {
            try
            {
                return condition();
            }
            catch (Exception e) when (e is NullReferenceException || e is InvalidOperationException)
            {
                return false;
            }
        }, Timeout);

        /// <summary>Pages whose appearing has run (their view model set up), as a person never outpaces it.</summary>
        private static readonly HashSet<Page> Appeared = TrackAppearing();

        /// <summary>Makes the tracking start at the driver's first use, not only at its first look at a page.</summary>
        static AppDriver()
        {
        }

        private static HashSet<Page> TrackAppearing()
        {
            var pages = new HashSet<Page> { CurrentPage };
            Xamarin.Forms.Application.Current.PageAppearing += (sender, page) => { lock (pages) pages.Add(page); };
            Xamarin.Forms.Application.Current.PageDisappearing += (sender, page) => { lock (pages) pages.Remove(page); };
            return pages;
        }

        private static bool HasAppeared(Page page)
        {
            lock (Appeared)
            {
                return Appeared.Contains(page);
            }
        }

        /// <summary>Waits until a page of type <typeparamref name="T"/> is on screen and returns it.</summary>
        public static T WaitForPage<T>() where T : Page
        {
            if (!WaitFor(() => CurrentPage is T page && HasAppeared(page)))
            {
                throw new TimeoutException($"{typeof(T).Name} not shown; on screen: {CurrentPage?.GetType().Name}, dialog: {(Dialog.Current as AlertDialog)?.Title} {(Dialog.Current as AlertDialog)?.Message}");
            }

            return (T)CurrentPage;
        }

        /// <summary>The elements of the page's visual tree, parents before children.</summary>
        public static IEnumerable<Element> Descendants(Element root)
        {
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        private static bool IsShown(Element element)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement visualElement && !visualElement.IsVisible)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>The visible elements of type <typeparamref name="T"/> on the page on screen.</summary>
        public static IList<T> Find<T>(Page page = null) where T : Element
            => Descendants(page ?? CurrentPage).OfType<T>().Where(IsShown).ToList();

        /// <summary>Types <paramref name="text"/> into the entry or editor under the header <paramref name="header"/>.</summary>
        public static void Type(string header, string text)
        {
            var field = Find<Element>().First(e => (e.GetType().GetProperty("Header")?.GetValue(e) as string) == header);
            var input = Descendants(field).OfType<InputView>().First();
            input.Text = text;
        }

        /// <summary>Types into the n-th visible entry of the page.</summary>
        public static void Type(int index, string text) => Find<Entry>()[index].Text = text;

        /// <summary>Taps the visible button whose text is <paramref name="text"/>.</summary>
        public static void Tap(string text)
        {
            var button = Find<Button>().FirstOrDefault(b => b.Text == text)
                ?? throw new InvalidOperationException($"No button '{text}' on {CurrentPage?.GetType().Name}: {string.Join(", ", Find<Button>().Select(b => b.Text))}");
            WaitFor(() => button.IsEnabled); // a person waits while the page is busy
            ((IButtonController)button).SendClicked();
        }

        /// <summary>Taps the row of <paramref name="item"/> in the visible list that shows it (or the given one).</summary>
        public static void TapItem(object item, ListView list = null)
        {
            if (list == null) WaitFor(() => (list = Find<ListView>().FirstOrDefault(l => l.ItemsSource?.Cast<object>().Contains(item) == true)) != null);
            var index = list.ItemsSource.Cast<object>().ToList().IndexOf(item);
            list.NotifyRowTapped(index, null);
        }

        /// <summary>Taps the visible icon button (e.g. of the action bar) showing the app resource <paramref name="iconKey"/>.</summary>
        public static void TapIcon(string iconKey)
        {
            var source = Xamarin.Forms.Application.Current.Resources[iconKey];
            Func<ImageButton> find = () => Find<ImageButton>().FirstOrDefault(b => b.Source == source && b.IsEnabled);
            var button = WaitFor(() => find() != null) ? find()
                : throw new InvalidOperationException($"No icon '{iconKey}' on {CurrentPage?.GetType().Name}");
            ((IButtonController)button).SendClicked();
        }

        /// <summary>Taps the side menu's entry named <paramref name="name"/>, opening the menu with the action bar's menu button unless it is shown beside the page.</summary>
        public static void TapMenuItem(string name)
        {
            Func<ListView> list = () => Find<ListView>().FirstOrDefault(l => l.ItemsSource?.OfType<ViewModels.MenuItem>().Any(i => i.Name == name) == true);
            if (list() == null)
            {
                TapIcon("IconMenu");
            }

            if (!WaitFor(() => list() != null))
            {
                throw new InvalidOperationException($"No menu entry '{name}' on {CurrentPage?.GetType().Name}");
            }

            TapItem(list().ItemsSource.OfType<ViewModels.MenuItem>().First(i => i.Name == name), list());
        }

        /// <summary>Flips the switch under the header <paramref name="header"/>.</summary>
        public static void Toggle(string header)
        {
            var field = Find<Element>().First(e => (e.GetType().GetProperty("Header")?.GetValue(e) as string) == header);
            var toggle = Descendants(field).OfType<Switch>().First();
            toggle.IsToggled = !toggle.IsToggled;
        }

        /// <summary>
        /// Starts over as a new user: the app's data cleared (as Settings' Clear Data does), the site set to the
        /// JSON or the XML API, and the site address page on screen.
        /// </summary>
        public static SiteUrlView StartOver(MainActivityFixture fixture, bool useJsonApi)
        {
            fixture.Server.Site.Settings.UseJsonApi = useJsonApi;
            while (Dialog.Current != null)
            {
                Dialog.Current.OnBackPressed();
            }

            // A load the reset cuts short may ask the person to acknowledge its failure first.
            var reset = ServiceLocator.Instance.Resolve<IAppResetService>().ResetAppAsync();
            while (!reset.Wait(50))
            {
                Dialog.Current?.OnBackPressed();
            }

            return WaitForPage<SiteUrlView>();
        }

        /// <summary>Connects to the site from the site address page and shows its sign-in page.</summary>
        public static SignInView Connect(MainActivityFixture fixture, bool useJsonApi)
        {
            StartOver(fixture, useJsonApi);
            Type(LocalizedResources.SiteUrlView_UrlLabel, fixture.Server.BaseUrl);
            Tap(LocalizedResources.SiteUrlView_ConnectButtonLabel);
            return WaitForPage<SignInView>();
        }

        /// <summary>Connects and signs in with the user's password; returns the home page once it lists the plans.</summary>
        public static HomeView SignIn(MainActivityFixture fixture, bool useJsonApi, string username = "jdoe", string password = "Passw0rd!")
        {
            Connect(fixture, useJsonApi);
            Type(LocalizedResources.SignInView_UsernameLabel, username);
            Type(LocalizedResources.SignInView_PasswordLabel, password);
            Tap(LocalizedResources.SignInView_SignInButtonLabel);
            var home = WaitForPage<HomeView>();
            if (!WaitFor(() => ((HomeViewModel)home.BindingContext).Items?.Count > 0))
            {
                throw new TimeoutException("Home lists no plans");
            }

            return home;
        }

        /// <summary>Waits for the popup on screen.</summary>
        public static AlertDialog WaitForDialog()
            => Dialog.WaitForCurrent(Timeout) as AlertDialog ?? throw new TimeoutException("No popup shown on " + CurrentPage?.GetType().Name);

        /// <summary>Picks the entry <paramref name="label"/> of the popup menu on screen.</summary>
        public static void Choose(string label)
        {
            var dialog = WaitForDialog();
            var index = dialog.Items.IndexOf(label);
            dialog.ClickItem(index >= 0 ? index : throw new InvalidOperationException($"No entry '{label}' in popup '{dialog.Title}': {string.Join(", ", dialog.Items)}"));
        }

        /// <summary>Presses the popup's positive (OK, Yes) or negative (Cancel, No) button and returns the popup.</summary>
        public static AlertDialog Answer(bool positive)
        {
            var dialog = WaitForDialog();
            dialog.GetButton(positive ? (int)DialogButtonType.Positive : (int)DialogButtonType.Negative).PerformClick();
            return dialog;
        }
    }
}
