/*
 * Backs the lockout screen with one command that asks the security service to unlock the app. The
 * command can run only while the shared BusyViewModel is not loading.
 */
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class AppLockoutViewModel : ViewModel<ViewArgs, ViewState>
    {
        readonly ISecurityService securityService;

        public AppLockoutViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            ISecurityService securityService,
            BusyViewModel busyViewModel)
            : base(appLifetimeService, appStateService)
        {
            this.securityService = securityService;

            BusyViewModel = busyViewModel;
            Title = LocalizedResources.AppLockoutView_Title;

            ClearDataCommand = new Command(async () => await ClearDataAsync(), () => !BusyViewModel.IsLoading);
            // BusyViewModel calls this whenever IsLoading changes or the data service reports a
            // status change. That refreshes CanExecute, so the command is disabled while the
            // unlock runs.
            BusyViewModel.OnStatusChanged = () =>
            {
                ClearDataCommand?.RaiseCanExecuteChanged();
            };
        }

        public BusyViewModel BusyViewModel { get; }
        
        public Command ClearDataCommand { get; }

        protected override void OnDisposing()
        {
            BusyViewModel?.Dispose();
        }
        
        async Task ClearDataAsync()
        {
            try
            {
                // Returns false only once the busy view model is disposed. In that case the
                // finally block's FinishLoading skips the lock release.
                if (!await BusyViewModel.StartLoadingAsync())
                {
                    return;
                }

                await securityService.UnlockAppAsync();
            }
            finally
            {
                BusyViewModel.FinishLoading();
            }
        }
    }
}
