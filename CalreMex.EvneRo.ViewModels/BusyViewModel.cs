using System;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// Serializes loads for one view model and reports busy state. IsBusy also counts the data
    /// service being busy.
    /// </summary>
    public class BusyViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// The count starts at 1 with no maximum. Every successful StartLoadingAsync needs exactly
        /// one FinishLoading, because an extra release would let two loads run at once.
        /// </summary>
        readonly SemaphoreSlim loadingLock = new SemaphoreSlim(1);

        readonly IDataService dataService;
        bool isLoading;
        LoadingStatus loadingStatus;

        bool isDisposed;

        public BusyViewModel(IDataService dataService)
        {
            this.dataService = dataService;

            this.dataService.StatusChanged += OnDataServiceStatusChanged;
        }

        public bool IsBusy => IsLoading || dataService.IsBusy;

        public bool IsLoading
        {
            get => isLoading;
            set
            {
                // Set returns false when the value is unchanged, so IsBusy and the callback fire
                // only on real changes.
                if (!Set(ref isLoading, value)) return;
                
                RaiseIsBusyChanged();
            }
        }

        public LoadingStatus LoadingStatus
        {
            get => loadingStatus;
            set => Set(ref loadingStatus, value);
        }

        /// <summary>
        /// This is a single callback, not an event, so a later assignment replaces the earlier one.
        /// </summary>
        internal Action OnStatusChanged { private get; set; }

        /// <summary>
        /// Prepares a view model for loading by acquiring a lock. If a lock is already
        /// in place, the method will wait until the lock is released before returning.
        /// </summary>
        /// <param name="reportLoading">If true, loading status is reported to the UI.</param>
        /// <returns>True after the lock is acquired. False is returned if the view model has been disposed.</returns>
        public async Task<bool> StartLoadingAsync(bool reportLoading = true)
        {
            if (isDisposed)
            {
                return false;
            }

            // With reportLoading false the lock is still held, but IsLoading stays false and the
            // UI is not shown busy.
            await loadingLock.WaitAsync();
            IsLoading = reportLoading;
            return true;
        }

        public void FinishLoading()
        {
            // Cleared before the disposed check so the UI stops showing loading even after
            // disposal.
            IsLoading = false;

            if (isDisposed)
            {
                return;
            }

            loadingLock.Release();
        }

        public void Dispose() => Dispose(true);

        void RaiseIsBusyChanged()
        {
            RaisePropertyChanged(nameof(IsBusy));
            OnStatusChanged?.Invoke();
        }

        void OnDataServiceStatusChanged(object sender, DataServiceStatusChangedEventArgs e) => RaiseIsBusyChanged();

        void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Free any other managed objects here.
                this.dataService.StatusChanged -= OnDataServiceStatusChanged;

                loadingLock.Dispose();
            }

            isDisposed = true;
        }
    }
}
