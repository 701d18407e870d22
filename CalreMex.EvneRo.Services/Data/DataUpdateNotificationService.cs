/*
 * Listens to the data service for changes. Unless the user is already at the home view, or at
 * settings opened directly from home, it shows a data-changed alert and then navigates to home
 * with the back stack cleared. The handler is attached in the constructor and stays attached until
 * Dispose is called.
 */
namespace CalreMex.EvneRo.Services.Data
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Common;
    using Common.Interfaces;

    public class DataUpdateNotificationService : IDataUpdateNotificationService, IDisposable
    {
        private readonly IDataService dataService;
        private readonly IUserInteractionService userInteractionService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly IViewDescriptorComparer viewDescriptorComparer;
        private readonly INavigationService navigationService;
        private readonly IDispatcherService dispatcherService;
        private bool isDisposed;

        public DataUpdateNotificationService(IDataService dataService, IUserInteractionService userInteractionService, IViewDescriptorFactory viewDescriptorFactory,
                                             IViewDescriptorComparer viewDescriptorComparer, INavigationService navigationService, IDispatcherService dispatcherService)
        {
            this.dataService = dataService;
            dataService.DataChanged += OnDataServiceDataChanged;

            this.userInteractionService = userInteractionService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.viewDescriptorComparer = viewDescriptorComparer;
            this.navigationService = navigationService;
            this.dispatcherService = dispatcherService;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// This handler is async void because it is an event handler, and it awaits the whole
        /// alert-then-navigate sequence.
        /// </summary>
        private async void OnDataServiceDataChanged(object sender, DataServiceDataChangedEventArgs e)
        {
            await ReflectDataChangesAsync();
        }

        private async Task ReflectDataChangesAsync()
        {
            IViewDescriptor homeViewDescriptor = this.viewDescriptorFactory.GetHomeViewDescriptor();
            IViewDescriptor settingsViewDescriptor = this.viewDescriptorFactory.GetSettingsViewDescriptor();

            var backEntries = this.navigationService.BackEntries;
            var lastEntry = backEntries?.LastOrDefault();
            // ElementAtOrDefault returns null for a negative index, so with only one back entry
            // previousEntry is null. Example: entries [home, settings] give last = settings and
            // previous = home, which suppresses the alert, while [home, details] shows it.
            var previousEntry = backEntries?.ElementAtOrDefault(backEntries.Count - 2);

            bool isHomeView = this.viewDescriptorComparer.Equals(lastEntry, homeViewDescriptor);
            bool isSettingsView = this.viewDescriptorComparer.Equals(lastEntry, settingsViewDescriptor) &&
                                  this.viewDescriptorComparer.Equals(previousEntry, homeViewDescriptor);

            if (isHomeView || isSettingsView)
            {
                return;
            }

            await this.userInteractionService.DisplayPopupAlertAsync(PopupAlertType.DataChanged);

            // Navigation starts only after the alert task has completed, and it is marshalled onto
            // the main thread through the dispatcher.
            this.dispatcherService.InvokeOnMainThread(async () => await this.navigationService.NavigateAndClearAsync(homeViewDescriptor));
        }

        private void Dispose(bool disposing)
        {
            // Repeat calls return early, so the handler is detached at most once.
            if (this.isDisposed)
            {
                return;
            }

            if (disposing)
            {
                this.dataService.DataChanged -= this.OnDataServiceDataChanged;
            }

            this.isDisposed = true;
        }
    }
}
