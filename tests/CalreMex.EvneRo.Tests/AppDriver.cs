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

        public static bool WaitFor(Func<bool> condition) => SpinWait.SpinUntil(condition, Timeout);

        /// <summary>Waits until a page of type <typeparamref name="T"/> is on screen and returns it.</summary>
        public static T WaitForPage<T>() where T : Page
        {
            if (!WaitFor(() => CurrentPage is T))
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
            ((IButtonController)button).SendClicked();
        }

        /// <summary>Taps the row of <paramref name="item"/> in the first visible list (or the given one).</summary>
        public static void TapItem(object item, ListView list = null)
        {
            list = list ?? Find<ListView>().First();
            var index = list.ItemsSource.Cast<object>().ToList().IndexOf(item);
            list.NotifyRowTapped(index, null);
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

            ServiceLocator.Instance.Resolve<IAppResetService>().ResetAppAsync().Wait();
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

        /// <summary>Connects and signs in with the user's password; returns the home page.</summary>
        public static HomeView SignIn(MainActivityFixture fixture, bool useJsonApi, string username = "jdoe", string password = "Passw0rd!")
        {
            Connect(fixture, useJsonApi);
            Type(LocalizedResources.SignInView_UsernameLabel, username);
            Type(LocalizedResources.SignInView_PasswordLabel, password);
            Tap(LocalizedResources.SignInView_SignInButtonLabel);
            return WaitForPage<HomeView>();
        }

        /// <summary>Waits for the popup on screen.</summary>
        public static AlertDialog WaitForDialog()
            => Dialog.WaitForCurrent(Timeout) as AlertDialog ?? throw new TimeoutException("No popup shown on " + CurrentPage?.GetType().Name);

        /// <summary>Presses the popup's positive (OK, Yes) or negative (Cancel, No) button and returns the popup.</summary>
        public static AlertDialog Answer(bool positive)
        {
            var dialog = WaitForDialog();
            dialog.GetButton(positive ? (int)DialogButtonType.Positive : (int)DialogButtonType.Negative).PerformClick();
            return dialog;
        }
    }
}
