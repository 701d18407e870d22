/*
 * Drives the site-address screen. The user types a site name, which the configured hostname
 * template turns into a URL, or edits the URL directly. Connect asks authenticationService to
 * connect to that URL, then redirects to the default view. Saved view state restores both fields;
 * without it, a managed-config server URL is prefilled when editing that URL is allowed.
 * ConnectCommand's can-execute depends on Url and BusyViewModel.IsLoading and is re-raised when
 * either changes.
 */
using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class SiteUrlViewModel : ViewModel<ViewArgs, SiteUrlViewState>
    {
        private readonly ISettingsService settingsService;
        private readonly IAuthenticationService authenticationService;
        private readonly IUserInteractionService userInteractionService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly INavigationService navigationService;

        private string siteName;
        private string url;

        public SiteUrlViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            ISettingsService settingsService,
            IAuthenticationService authenticationService,
            IUserInteractionService userInteractionService,
            IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService,
            BusyViewModel busyViewModel)
            : base(appLifetimeService, appStateService)
        {
            this.settingsService = settingsService;
            this.authenticationService = authenticationService;
            this.userInteractionService = userInteractionService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;
            BusyViewModel = busyViewModel;

            Title = LocalizedResources.SiteUrlView_Title;

            ConnectCommand = new Command(async () => await ConnectAsync(), () => CanConnect);

            BusyViewModel.OnStatusChanged = () =>
            {
                ConnectCommand?.RaiseCanExecuteChanged();
            };
        }

        public BusyViewModel BusyViewModel { get; }

        public Command ConnectCommand { get; }

        public string SiteName
        {
            get => siteName;
            set
            {
                if (!Set(nameof(SiteName), ref siteName, value))
                {
                    return;
                }

                // Every site-name change overwrites Url and discards any URL typed by hand.
                UpdateUrl();
            }
        }

        public string Url
        {
            get => url;
            set
            {
                if (!Set(nameof(Url), ref url, value))
                {
                    return;
                }

                ConnectCommand?.RaiseCanExecuteChanged();
            }
        }

        private bool CanConnect
        {
            get
            {
                // The template filled with an empty string is the URL a blank site name produces.
                // For example, template '{0}.host' gives '.host', which is rejected here along
                // with blank URLs.
                string defaultUrl = string.Format(settingsService.AppConfiguration.DefaultHostnameTemplate, string.Empty);
                return !string.IsNullOrWhiteSpace(Url) &&
                       !string.Equals(defaultUrl, Url, StringComparison.OrdinalIgnoreCase) &&
                       !BusyViewModel.IsLoading;
            }
        }

        protected override async Task OnInitializeAsync()
        {
            SiteUrlViewState viewState = await GetViewStateAsync();
            if (viewState != null)
            {
                // SiteName is set first because its setter rewrites Url. Setting Url afterwards
                // restores the saved value, which may have been edited by hand.
                SiteName = viewState.SiteName;
                Url = viewState.Url;

                return;
            }

            await Task.Delay(TimeSpan.FromSeconds(0.5));

            // The managed server URL is used only when it is non-blank and editing it is enabled.
            // It is trimmed before use.
            if (!string.IsNullOrWhiteSpace(settingsService.ManagedAppConfig.ServerUrl) &&
                settingsService.ManagedAppConfig.EnableMdmServerUrlEditing)
            {
                Url = settingsService.ManagedAppConfig.ServerUrl.Trim();
            }
        }

        protected override SiteUrlViewState OnSaveViewState()
        {
            return new SiteUrlViewState { SiteName = SiteName, Url = Url };
        }

        protected override void OnDisposing()
        {
            BusyViewModel?.Dispose();
        }

        private void UpdateUrl()
        {
            // A null or blank site name gives the template's default URL, which CanConnect
            // rejects. Any other name is trimmed and lower-cased first.
            Url = string.Format(settingsService.AppConfiguration.DefaultHostnameTemplate, SiteName?.Trim().ToLower());
        }

        private async Task ConnectAsync()
        {
            try
            {
                if (await BusyViewModel.StartLoadingAsync())
                {
                    // On failure, an alert is shown and the user stays on this screen.
                    // FinishLoading in the finally block re-enables Connect.
                    bool isConnected = await authenticationService.ConnectToSiteAsync(Url, false);
                    if (!isConnected)
                    {
                        await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.SiteUrlError);
                        return;
                    }

                    IViewDescriptor viewDescriptor = viewDescriptorFactory.GetDefaultViewDescriptor();
                    await navigationService.RedirectAsync(viewDescriptor);
                }
            }
            finally
            {
                BusyViewModel.FinishLoading();
            }
        }
    }
}
