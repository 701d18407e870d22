using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class AboutViewModel : ViewModel<ViewArgs, ViewState>
    {
        readonly IDeviceInformationService deviceInformationService;

        public AboutViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            IDeviceInformationService deviceInformationService,
            BusyViewModel busyViewModel,
            NavigationViewModel navigationViewModel,
            VersionViewModel versionViewModel)
            : base(appLifetimeService, appStateService)
        {
            this.deviceInformationService = deviceInformationService;

            BusyViewModel = busyViewModel;
            NavigationViewModel = navigationViewModel;
            VersionViewModel = versionViewModel;

            Title = LocalizedResources.AboutView_Title;
        }

        public BusyViewModel BusyViewModel { get; }

        public NavigationViewModel NavigationViewModel { get; }
        
        public VersionViewModel VersionViewModel { get; }

        /// <summary>
        /// Read from the device information service on each access. Nothing is cached here and no
        /// change notification is raised for it.
        /// </summary>
        public string Copyright => deviceInformationService.Copyright;

        public string Description => deviceInformationService.Description;

        /// <summary>
        /// Only the busy and version children are disposed, and a null child is skipped by the
        /// null-conditional calls.
        /// </summary>
        protected override void OnDisposing()
        {
            BusyViewModel?.Dispose();
            VersionViewModel?.Dispose();
        }
    }
}
