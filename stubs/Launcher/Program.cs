// Stand-in of the Android device for this project: launches the app's MainActivity as the home screen
// does, prints the page on screen, keeps the app in the foreground until a line is read, then stops it.
using System;
using Android.Content;
using CalreMex.EvneRo.Forms.Android;
using Xamarin.Forms;

namespace Launcher
{
    public static class Program
    {
        public static void Main()
        {
            var activity = new MainActivity { Intent = new Intent(Intent.ActionMain) };
            activity.PerformCreate(null);
            activity.PerformStart();

            var page = ShownPage(Xamarin.Forms.Application.Current.MainPage);
            Console.WriteLine($"Shown: {page?.GetType().FullName} \"{page?.Title}\"");
            Console.WriteLine("Press Enter to stop the app.");
            Console.ReadLine();

            activity.PerformStop();
        }

        private static Page ShownPage(Page mainPage)
        {
            var modals = mainPage?.Navigation.ModalStack;
            var page = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : mainPage;
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
            {
                page = container.CurrentPage;
            }

            return page;
        }
    }
}
