/*
 * Base for page view models: it holds the title and view arguments, runs subclass initialization
 * once, and saves and restores per-page state through the app state service. On construction it
 * subscribes to application suspension, and when suspension happens the result of OnSaveViewState
 * is stored under InstanceId unless it is null. GetViewStateAsync reads that stored state back and
 * then clears it, so a saved state is returned only once. Disposal unsubscribes first and then
 * calls the OnDisposing hook.
 */
using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.ViewModels
{
    public abstract class ViewModel<TViewArgs, TViewState> :
        ObservableObject, IViewModel<TViewArgs>, IDisposable
        where TViewArgs : ViewArgs
        where TViewState : ViewState
    {
        private readonly IAppLifetimeService appLifetimeService;
        private readonly IAppStateService appStateService;

        private string title;

        private bool isDisposed;

        protected ViewModel(IAppLifetimeService appLifetimeService, IAppStateService appStateService)
        {
            this.appLifetimeService = appLifetimeService;
            this.appLifetimeService.ApplicationSuspending += OnAppLifetimeServiceApplicationSuspending;

            this.appStateService = appStateService;
        }

        public string Title
        {
            get => title;
            set => Set(nameof(Title), ref title, value);
        }

        internal bool HasInitialized { get; private set; }

        protected TViewArgs ViewArgs { get; private set; }

        /// <summary>
        /// The default key is the runtime type name, so every instance of one view model type
        /// shares a single saved state.
        /// </summary>
        protected virtual string InstanceId => GetType().ToString();

        public void Dispose() => Dispose(true);

        public async Task InitializeAsync(TViewArgs viewArgs)
        {
            // A null argument returns without marking the view model initialized, so a later call
            // with real arguments still runs; the flag is set before awaiting, so a second call
            // made meanwhile returns at once.
            if (HasInitialized || viewArgs == null)
            {
                return;
            }

            HasInitialized = true;
            ViewArgs = viewArgs;
            await OnInitializeAsync();
        }

        protected virtual async Task<TViewState> GetViewStateAsync()
        {
            var instanceId = InstanceId;

            if (!await appStateService.HasStateAsync(instanceId))
            {
                return default;
            }

            var viewState = await appStateService.GetStateAsync<TViewState>(instanceId);
            await appStateService.ClearStateAsync(instanceId);

            return viewState;
        }

        protected virtual Task OnInitializeAsync() => Task.FromResult<object>(null);

        protected virtual void OnDisposing()
        {
        }

        protected virtual TViewState OnSaveViewState() => default;

        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                appLifetimeService.ApplicationSuspending -= OnAppLifetimeServiceApplicationSuspending;
                OnDisposing();
            }

            isDisposed = true;
        }

        private async void OnAppLifetimeServiceApplicationSuspending(object sender, EventArgs e)
        {
            var viewState = OnSaveViewState();

            if (viewState == null) return;

            await appStateService.SetStateAsync(InstanceId, viewState);
        }
    }
}
