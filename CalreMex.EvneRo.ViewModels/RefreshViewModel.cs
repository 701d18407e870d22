using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// View model that allows data to be refreshed.
    /// </summary>
    public class RefreshViewModel : ObservableObject
    {
        /// <summary>
        /// Analytics service to track app usage and diagnostics.
        /// </summary>
        private readonly IAnalyticsService analyticsService;

        /// <summary>Creates a new instance of <see cref="RefreshViewModel"/></summary>
        /// <param name="analyticsService"></param>
        public RefreshViewModel(IAnalyticsService analyticsService)
        {
            this.analyticsService = analyticsService;

            // The refresh command has no can-execute check, so refreshes can be requested while
            // one is still running.
            this.RefreshCommand = new Command(this.Refresh);
        }

        /// <summary>
        /// Refresh command to refresh the data.
        /// </summary>
        public Command RefreshCommand { get; }

        /// <summary>
        /// Indicates whether or not the data is being refreshed.
        /// </summary>
        public bool IsRefreshing
        {
            get => this.isRefreshing;
            private set => Set(nameof(this.IsRefreshing), ref this.isRefreshing, value);
        }
        private bool isRefreshing;

        /// <summary>
        /// Delegate that loads the data when a refresh is requested.
        /// </summary>
        internal Func<Task> LoadDataDelegate { private get; set; }

        /// <summary>
        /// Starts loading the data and logs the refresh.
        /// </summary>
        private async void Refresh()
        {
            // IsRefreshing is reset in finally, so an exception from the load or the analytics
            // call cannot leave the indicator stuck on.
            try
            {
                this.IsRefreshing = true;
                // IsRefreshing stays true until the load ends. A null delegate only logs the event.
                await (this.LoadDataDelegate?.Invoke() ?? Task.CompletedTask);
                this.analyticsService.LogEvent(new RefreshData("Pull To Refresh"));
            }
            finally
            {
                this.IsRefreshing = false;
            }
        }
    }
}
