/*
 * Shows the app reset screen and performs the reset as part of initialization: OnInitializeAsync
 * awaits ResetAppAsync on the reset service, with no user command involved.
 */
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class AppResetViewModel : ViewModel<ViewArgs, ViewState>
    {
        readonly IAppResetService appResetService;

        public AppResetViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            IAppResetService appResetService)
            : base(appLifetimeService, appStateService)
        {
            this.appResetService = appResetService;
            
            Title = LocalizedResources.AppResetView_Title;
        }
        
        protected override async Task OnInitializeAsync()
        {
            // Any exception from the reset propagates out of initialization, because nothing here
            // catches it.
            await appResetService.ResetAppAsync();
        }
    }
}
