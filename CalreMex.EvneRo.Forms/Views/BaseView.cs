/*
 * Base page that takes its view model from the service locator as binding context, initializes it
 * with the page's arguments each time the page appears, and disposes it on a back press.
 */
using System;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace CalreMex.EvneRo.Forms.Views
{
    public abstract class BaseView<TViewModel, TViewArgs> : ContentPage, IArgumentsView
        where TViewModel : IViewModel<TViewArgs>
        where TViewArgs :ViewArgs
    {
        protected BaseView()
        {
            On<iOS>().SetUseSafeArea(true);
            BindingContext = ServiceLocator.Instance.Resolve<TViewModel>();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public ViewArgs ViewArgs { get; set; }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // If ViewArgs is null or of another type, the as cast hands null to InitializeAsync.
            if (BindingContext is IViewModel<TViewArgs> viewModel)
                await viewModel.InitializeAsync(ViewArgs as TViewArgs).ConfigureAwait(false);
        }

        protected override bool OnBackButtonPressed()
        {
            // The base result is returned unchanged, and disposal runs whether or not the base
            // handled the press.
            var result = base.OnBackButtonPressed();
            if (!(BindingContext is IDisposable bindingContext))
                return result;

            bindingContext.Dispose();

            return result;
        }
    }
}
