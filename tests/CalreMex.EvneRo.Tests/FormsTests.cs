/*
 * Tests of the navigation service and app resources in the shared running activity. Pushing,
 * redirecting and going back build each page's view model from its descriptor's args and report
 * every removed view. Going back to an earlier descriptor drops the views above it, the hardware
 * back button pops one view, and the site's branding color is copied into the application
 * resources. The navigation tests note the back stack depth first and end at it, and the branding
 * test restores the setting in finally.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Services;
using CalreMex.EvneRo.Forms.Views;
using CalreMex.EvneRo.ViewModels;
using Xunit;
using Color = Xamarin.Forms.Color;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace CalreMex.EvneRo.Tests
{
    /// <summary>
    /// Navigation and resources of the app MainActivity started (the shared fixture); each test
    /// leaves the view stack and settings as it found them.
    /// </summary>
    [Collection("MainActivity")]
    public class FormsTests
    {
        private readonly MainActivityFixture fixture;

        public FormsTests(MainActivityFixture fixture)
        {
            this.fixture = fixture;
        }

        private static T Resolve<T>() => ServiceLocator.Instance.Resolve<T>();

        /// <summary>
        /// The top page of the navigation page that is the app's main page.
        /// </summary>
        private static Xamarin.Forms.Page ShownPage => ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;

        /// <summary>
        /// Each call builds a new descriptor for a Phone field, so the stack lookups below find
        /// views by an equal descriptor rather than the same object.
        /// </summary>
        private static IViewDescriptor FieldView(string value) =>
            Resolve<IViewDescriptorFactory>().GetDataFieldViewDescriptor(new DataFieldViewArgs { Label = "Phone", Value = value });

        [Fact]
        public async Task Navigation_PushRedirectAndGoBack_InitializeEachPageFromItsArgsAndDisposeRemovedOnes()
        {
            var navigationService = Resolve<INavigationService>();
            var depth = navigationService.BackEntries.Count;
            var removed = new List<Type>();
            // Records the type of each removed view; the handler is detached in finally because
            // the service outlives the test.
            EventHandler<NavigationServiceViewRemovedEventArgs> handler = (sender, e) => removed.Add(e.ViewDescriptor.ViewType);
            navigationService.ViewRemoved += handler;
            try
            {
                // The pushed page's view model is initialized from the args, so it shows the value
                // passed.
                await navigationService.NavigateAsync(FieldView("555 0100"));
                var fieldViewModel = (DataFieldViewModel)Assert.IsType<DataFieldView>(ShownPage).BindingContext;
                Assert.Equal("555 0100", fieldViewModel.Value);

                var htmlArgs = new HtmlDocumentViewArgs { Title = "Policy", Html = "<p>Policy</p>" };
                // Redirect replaces the shown view instead of stacking on it. Depth stays one
                // above the start, and only DataFieldView is reported removed.
                await navigationService.RedirectAsync(Resolve<IViewDescriptorFactory>().GetHtmlDocumentViewDescriptor(htmlArgs));
                var htmlViewModel = (HtmlDocumentViewModel)Assert.IsType<HtmlDocumentView>(ShownPage).BindingContext;
                Assert.Equal("<p>Policy</p>", htmlViewModel.Html);
                Assert.Equal(depth + 1, navigationService.BackEntries.Count);
                Assert.Equal(new[] { typeof(DataFieldView) }, removed);

                // Going back removes the HTML page, which is reported second.
                await navigationService.GoBackAsync(true);
                Assert.Equal(depth, navigationService.BackEntries.Count);
                Assert.Equal(new[] { typeof(DataFieldView), typeof(HtmlDocumentView) }, removed);
            }
            finally
            {
                navigationService.ViewRemoved -= handler;
            }
        }

        [Fact]
        public async Task GoBack_ToAnEarlierViewDropsThoseAbove_AndRefusesMoreStepsThanTheStackHolds()
        {
            var navigationService = Resolve<INavigationService>();
            var depth = navigationService.BackEntries.Count;

            // Three pushes take the stack three above the starting depth.
            await navigationService.NavigateAsync(FieldView("first"));
            await navigationService.NavigateAsync(FieldView("second"));
            await navigationService.NavigateAsync(FieldView("third"));

            Assert.True(navigationService.HasViewInStack(FieldView("first")));
            // Going back to the first field view drops the two above it, leaving one above the
            // start.
            Assert.True(await navigationService.GoBackAsync(FieldView("first"), false));
            Assert.Equal("first", ((DataFieldViewModel)ShownPage.BindingContext).Value);
            Assert.Equal(depth + 1, navigationService.BackEntries.Count);

            // The third view is gone, so going back to it fails, and asking for as many steps as
            // the stack holds fails too. Neither call changes the stack.
            Assert.False(await navigationService.GoBackAsync(FieldView("third"), false));
            Assert.False(await navigationService.GoBackAsync(depth + 1, false));
            Assert.Equal(depth + 1, navigationService.BackEntries.Count);

            // Pops the remaining field view, returning to the starting depth.
            await navigationService.GoBackAsync(false);
        }

        [Fact]
        public async Task BackButton_GoesBackOneView_WhileThereIsOne()
        {
            var navigationService = Resolve<INavigationService>();
            var depth = navigationService.BackEntries.Count;
            await navigationService.NavigateAsync(FieldView("555 0100"));

            // The activity's back press removes the pushed field view and does not finish the
            // activity.
            fixture.Activity.OnBackPressed();

            Assert.Equal(depth, navigationService.BackEntries.Count);
            Assert.IsNotType<DataFieldView>(ShownPage);
            Assert.False(fixture.Activity.IsFinishing);
        }

        [Fact]
        public void BrandingColor_FromTheSiteReachesTheAppResources_AndEmptyRestoresTheDefault()
        {
            var appSettings = Resolve<ISettingsService>().AppSettings;
            var resources = Xamarin.Forms.Application.Current.Resources;
            var original = appSettings.BrandingColor;
            // The color shown at the start, compared again after the restore.
            var shown = (Color)resources["BrandingColor"];
            try
            {
                // Setting a hex color updates the BrandingColor resource at once, with no wait.
                appSettings.BrandingColor = "#f49136";
                Assert.Equal(Color.FromHex("#f49136"), (Color)resources["BrandingColor"]);

                // An empty string replaces the site color with a different one rather than keeping
                // the last value.
                appSettings.BrandingColor = string.Empty;
                Assert.NotEqual(Color.FromHex("#f49136"), (Color)resources["BrandingColor"]);
            }
            finally
            {
                appSettings.BrandingColor = original;
            }

            // Restoring the original setting gives back the color shown at the start.
            Assert.Equal(shown, (Color)resources["BrandingColor"]);
        }
    }
}
