namespace CalreMex.EvneRo.Forms.Services
{
    using System.ComponentModel;
    using CalreMex.EvneRo.Common;
    using CalreMex.EvneRo.Common.Interfaces;
    using CalreMex.EvneRo.Forms.Extensions;
    using Xamarin.Forms;

    /// <summary>
    /// Keeps the app resources in step with the settings and orientation: the site's branding
    /// colour (also handed to the native UI) and the menu and action bar layout keys. The side menu
    /// shows only in landscape on screens that can hold it, unless the user hid it there; otherwise
    /// the slide-in menu is used.
    /// </summary>
    public class BrandingService : IBrandingService
    {
        private readonly ISettingsService settingsService;
        private readonly IPlatformBrandingService platformBrandingService;
        private readonly IPlatformInformationService platformInformationService;
        private readonly IScreenOrientationService screenOrientationService;
        private readonly IDispatcherService dispatcherService;
        private IAppSettings appSettings;
        private Color defaultBrandingColor;

        public BrandingService(ISettingsService settingsService, IPlatformBrandingService platformBrandingService, IPlatformInformationService platformInformationService,
                               IScreenOrientationService screenOrientationService, IDispatcherService dispatcherService)
        {
            this.settingsService = settingsService;
            this.platformBrandingService = platformBrandingService;
            this.platformInformationService = platformInformationService;
            this.screenOrientationService = screenOrientationService;
            this.dispatcherService = dispatcherService;
        }

        private static ResourceDictionary Resources => Application.Current?.Resources;

        public void Initialize()
        {
            // The colour App.xaml holds is used while a site sends none.
            defaultBrandingColor = (Color)Resources["BrandingColor"];

            settingsService.AppSettingsReset += (sender, e) => dispatcherService.InvokeOnMainThread(ObserveAppSettings);
            platformInformationService.OrientationChanged += (sender, e) => dispatcherService.InvokeOnMainThread(ApplyMenuLayout);

            ObserveAppSettings();
        }

        private void ObserveAppSettings()
        {
            if (appSettings != null)
            {
                appSettings.PropertyChanged -= OnAppSettingsPropertyChanged;
            }

            appSettings = settingsService.AppSettings;
            appSettings.PropertyChanged += OnAppSettingsPropertyChanged;

            ApplyBrandingColor();
            ApplyMenuLayout();
        }

        private void OnAppSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IAppSettings.BrandingColor):
                    dispatcherService.InvokeOnMainThread(ApplyBrandingColor);
                    break;
                case nameof(IAppSettings.HideSideMenuInLandscape):
                    dispatcherService.InvokeOnMainThread(ApplyMenuLayout);
                    break;
            }
        }

        private void ApplyBrandingColor()
        {
            var color = string.IsNullOrWhiteSpace(appSettings.BrandingColor) ? defaultBrandingColor : Color.FromHex(appSettings.BrandingColor);

            Resources.Set("BrandingColor", color);
            platformBrandingService.ApplyBrandingColor(color.ToHexColor());
        }

        private void ApplyMenuLayout()
        {
            var isLandscape = platformInformationService.ScreenOrientation == ScreenOrientation.Landscape;
            var showSideMenu = screenOrientationService.CanSupportSideMenu && isLandscape && !appSettings.HideSideMenuInLandscape;

            Resources.Set("ShowSideMenu", showSideMenu);
            Resources.Set("ShowSlideInMenu", !showSideMenu);

            // Bars are lower in landscape, as each platform's own bar is.
            double actionBarHeight = Device.RuntimePlatform == Device.iOS ? (isLandscape ? 32 : 44) : (isLandscape ? 48 : 56);
            Resources.Set("ActionBarHeightDouble", actionBarHeight);
            Resources.Set("ActionBarHeightGridLength", new GridLength(actionBarHeight));
        }
    }
}
