/*
 * Shows one data item as a form. Its Items list holds the item's fields followed by its child
 * items, with links to the previous and next sibling. Initialization picks the current item
 * reference from saved view state or from the path's top item, rebuilds the path, and then
 * LoadDataAsync fetches the parent item and selects the current child from it. SetDataItem fills
 * Items and calls UpdateState, which derives the sibling links from the parent's Items; sibling
 * navigation calls SetDataItem directly, without a reload. Selected entries are passed to the
 * entity action service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.ViewModels.Extensions;

namespace CalreMex.EvneRo.ViewModels
{
    public class DataItemFormViewModel : DataItemMenuViewModel<DataItemViewArgs, DataItemViewState>
    {
        readonly IDataService dataService;
        readonly IEntityActionService entityActionService;
        readonly IAuthenticationService authenticationService;

        double itemsViewHeight;
        IList<object> items;
        /// <summary>
        /// Set by LoadDataAsync. UpdateState reads its Items to find the current item's siblings,
        /// so it must be set before SetDataItem runs during a load.
        /// </summary>
        DataItem parentDataItem;
        /// <summary>
        /// Reference to the item currently shown. It is saved as view state, and it is reset to
        /// null when there is no item or no parent children.
        /// </summary>
        DataItemRef currentDataItemRef;

        public DataItemFormViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            IAuthenticationService authenticationService,
            IDataService dataService,
            IEntityActionService entityActionService,
            NavigationViewModel navigationViewModel,
            MenuViewModel menuViewModel,
            DataItemSiblingNavigationViewModel siblingNavigationViewModel,
            BusyViewModel busyViewModel,
            RefreshViewModel refreshViewModel)
            : base(appLifetimeService, appStateService, navigationViewModel, menuViewModel)
        {
            this.dataService = dataService;
            this.entityActionService = entityActionService;
            this.authenticationService = authenticationService;

            SiblingNavigationViewModel = siblingNavigationViewModel;
            SiblingNavigationViewModel.ChangeDataItemAction = SetDataItem;

            BusyViewModel = busyViewModel;
            RefreshViewModel = refreshViewModel;
            // Refresh only asks the data service to check for new data; this delegate does not
            // reload the view itself.
            RefreshViewModel.LoadDataDelegate = ReloadDataAsync;

            ItemSelectedCommand = new Command<object>(OnItemSelected);
        }

        /// <summary>  
        /// Instance id used to identify data item this instance is associated with
        /// </summary>  
        protected override string InstanceId
        {
            get
            {
                // Example: id "42" gives
                // "CalreMex.EvneRo.ViewModels.DataItemFormViewModel(42)". Without a path or id,
                // the suffix is "(Invalid)".
                string instanceId = ViewArgs?.DataItemPath?.InstanceId;
                if (instanceId == null)
                {
                    instanceId = DataItemType.Invalid.ToString();
                }

                return $"{GetType()}({instanceId})";
            }
        }

        public DataItemSiblingNavigationViewModel SiblingNavigationViewModel { get; }
        public BusyViewModel BusyViewModel { get; }
        public RefreshViewModel RefreshViewModel { get; }
        public Command<object> ItemSelectedCommand { get; }

        public double ItemsViewHeight
        {
            get => itemsViewHeight;
            set
            {
                // Negative and unchanged heights are ignored, and the field is set without raising
                // a change notification.
                if (itemsViewHeight.Equals(value) || value < 0) return;
                itemsViewHeight = value;
            }
        }

        public IList<object> Items
        {
            get => items;
            private set
            {
                if (!Set(ref items, value)) return;

                RaisePropertyChanged(nameof(IsFixedLayout));
            }
        }

        /// <summary>
        /// Example: a Login field plus one other field gives 2 items, one of them a Login field, so
        /// the result is true. With 4 items it is false whatever their types.
        /// </summary>
        public bool IsFixedLayout => Items != null && Items.Count <= 3 && Items.Any(x => x is DataField field && field.FieldType == DataFieldType.Login);

        protected override async Task OnInitializeAsync()
        {
            if (ViewArgs?.DataItemPath == null)
            {
                return;
            }

            DataItemViewState viewState = await GetViewStateAsync();

            // A saved reference wins over the path's top item, so the item last shown is restored,
            // even if that was a sibling.
            currentDataItemRef = viewState?.CurrentDataItemRef ?? ViewArgs.DataItemPath.TopItem;

            // The path keeps the incoming parent path but ends in the chosen reference, which
            // LoadDataAsync and OpenItemAsync then use.
            DataItemPath = new DataItemPath(ViewArgs.DataItemPath.ParentPath, currentDataItemRef);

            // We do a small delay here to allow observers to unwire themselves before new data is loaded.
            await Task.Delay(TimeSpan.FromMilliseconds(100));

            await LoadDataAsync();
        }
        
        protected override DataItemViewState OnSaveViewState() => new DataItemViewState { CurrentDataItemRef = currentDataItemRef };

        protected override void OnDisposing()
        {
            BusyViewModel?.Dispose();
        }

        async Task LoadDataAsync()
        {
            try
            {
                // Waits for any load already in progress to finish. It returns false only after
                // disposal, and the finally block still runs FinishLoading.
                if (!await BusyViewModel.StartLoadingAsync())
                {
                    return;
                }

                // User validation is started but not awaited, so the load does not wait for it.
                authenticationService.ValidateUserAsync().Forget();

                parentDataItem = await dataService.GetDataItemForPathAsync(DataItemPath.ParentPath);

                SetDataItem(parentDataItem?.GetDataItemForRef(currentDataItemRef));
            }
            finally
            {
                BusyViewModel.FinishLoading();
            }
        }

        async void OnItemSelected(object item) => await OpenItemAsync(item);

        async Task OpenItemAsync(object item)
        {
            // Fields are actioned and data items are opened relative to the current path. Other
            // non-null types are ignored.
            switch (item)
            {
                case DataField dataField:
                    await entityActionService.ActionDataFieldAsync(dataField);
                    break;

                case DataItem dataItem:
                    await entityActionService.OpenDataItemAsync(dataItem, DataItemPath);
                    break;
            }

            // If user clicked a login button return to login form
            if (item == null)
            {
                // The item at the current path is fetched again and its first Login field is
                // actioned. That field can be null if the item has none.
                DataItem dataItem = await dataService.GetDataItemForPathAsync(DataItemPath);

                var loginField = dataItem?.Fields.FirstOrDefault(x => x.FieldType == DataFieldType.Login);

                await entityActionService.ActionDataFieldAsync(loginField);
            }
        }

        void SetDataItem(DataItem dataItem)
        {
            // Null fields are dropped, and each remaining one is wrapped so that selecting it goes
            // to ItemSelectedCommand.
            List<DataFieldItem> dataFields = dataItem?.Fields?
                .Where(x => x != null)
                .Select(x => new DataFieldItem(x) { Command = ItemSelectedCommand })
                .ToList();

            if (dataFields == null)
            {
                dataFields = new List<DataFieldItem>();
            }

            IList<DataItem> childDataItems = dataItem?.Items ?? new List<DataItem>();

            // Fields come first, then child items. For example, 2 fields and 3 children give 5
            // entries, with the fields at positions 0 and 1.
            Items = new List<object>(dataFields).Concat(childDataItems).ToArray();

            // An empty result, including a null dataItem, reports DataNotAvailable.
            BusyViewModel.LoadingStatus = Items.Any() ? LoadingStatus.DataAvailable : LoadingStatus.DataNotAvailable;

            // Update nav state
            UpdateState(dataItem);
        }

        void UpdateState(DataItem dataItem)
        {
            // With no item, or a parent without children, there is nothing to navigate between.
            // The current reference and both sibling links are therefore cleared.
            if (dataItem == null || parentDataItem == null || parentDataItem.Items.Count == 0)
            {
                currentDataItemRef = null;

                // Update navigation state
                SiblingNavigationViewModel.PreviousDataItem = null;
                SiblingNavigationViewModel.NextDataItem = null;

                return;
            }

            // Example: a parent with a single item disables sibling navigation, even when the item
            // itself allows it.
            SiblingNavigationViewModel.HasSiblingNavigation = dataItem.HasSiblingNavigation && parentDataItem.Items.Count > 1;

            currentDataItemRef = new DataItemRef { Type = dataItem.Type, EntityId = dataItem.EntityId, Id = dataItem.Id, Name = dataItem.Name };

            DataItemPath = new DataItemPath(DataItemPath.ParentPath, currentDataItemRef);

            // Example: at index 0 of 3 items, previous is null because ElementAtOrDefault returns
            // null for -1, and next is item 1. At index 2, next is null.
            int index = parentDataItem.Items.IndexOf(dataItem);
            
            // Update navigation state
            SiblingNavigationViewModel.PreviousDataItem = parentDataItem.Items.ElementAtOrDefault(index - 1);
            SiblingNavigationViewModel.NextDataItem = parentDataItem.Items.ElementAtOrDefault(index + 1);
        }

        async Task ReloadDataAsync() => await dataService.CheckNewDataAsync();

    }
}
