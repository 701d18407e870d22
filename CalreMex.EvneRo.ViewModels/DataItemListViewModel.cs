/*
 * Shows the children of one data item as a list, with paging between sibling items and commands to
 * open an item, create an incident or send a notification. OnInitializeAsync picks the current
 * item from the saved view state or the passed path. LoadDataAsync then fetches the parent
 * container and passes the matching child to SetDataItem. SetDataItem fills Items and the loading
 * status, and UpdateState derives the notify button, sibling links, CurrentDataItemRef and
 * DataItemPath from that item and parentDataItem. Sibling paging calls SetDataItem directly, so
 * moving between siblings reuses the parent already loaded instead of fetching it again.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;
using CalreMex.EvneRo.ViewModels.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.ViewModels
{
	public class DataItemListViewModel : DataItemMenuViewModel<DataItemViewArgs, DataItemViewState>
	{
		private readonly IDataService dataService;
		private readonly IAuthenticationService authenticationService;
		private readonly ISettingsService settingsService;

		private IList<DataItem> items;
		private string sectionId;
		private bool hasNotifyButton;

		private DataItem parentDataItem;
		private DataItemRef currentDataItemRef;

		public DataItemListViewModel(
			IAppLifetimeService appLifetimeService,
			IAppStateService appStateService,
			ISettingsService settingsService,
			IAuthenticationService authenticationService,
			IDataService dataService,
			IEntityActionService entityActionService,
			DataItemSiblingNavigationViewModel siblingNavigationViewModel,
			NavigationViewModel navigationViewModel,
			MenuViewModel menuViewModel,
			BusyViewModel busyViewModel,
			RefreshViewModel refreshViewModel)
			: base(appLifetimeService, appStateService, navigationViewModel, menuViewModel)
		{
			this.dataService = dataService;
			this.authenticationService = authenticationService;
			this.settingsService = settingsService;

			BusyViewModel = busyViewModel;

			RefreshViewModel = refreshViewModel;
			// Refresh only asks the data service to check for new data; the delegate does not call
			// LoadDataAsync.
			RefreshViewModel.LoadDataDelegate = async () =>
			{
				await dataService.CheckNewDataAsync();
			};

			SiblingNavigationViewModel = siblingNavigationViewModel;
			// Paging relies on parentDataItem having been set by LoadDataAsync; until then
			// UpdateState falls back to its defaults.
			SiblingNavigationViewModel.ChangeDataItemAction = dataItem =>
			{
				SetDataItem(dataItem);
			};

			// Set the commands
			ItemSelectedCommand = new Common.Command<DataItem>(async dataItem => { await entityActionService.OpenDataItemAsync(dataItem, DataItemPath); });
			CreateIncidentCommand = new Common.Command(async () => { await entityActionService.CreateIncidentAsync(DataItemPath, null); });
			NotifyCommand = new Common.Command(async () => { await entityActionService.CreateNotificationAsync(DataItemPath, sectionId); });
		}

		public BusyViewModel BusyViewModel { get; }

		public RefreshViewModel RefreshViewModel { get; }

		public DataItemSiblingNavigationViewModel SiblingNavigationViewModel { get; }

		public Common.Command<DataItem> ItemSelectedCommand { get; }

		public Common.Command CreateIncidentCommand { get; }

		public Common.Command NotifyCommand { get; }

		/// <summary>
		/// Depends on CurrentDataItemRef, which is why that property's setter raises a change for
		/// this one.
		/// </summary>
		public bool CanCreateIncident => settingsService.AppSettings.CanCreateIncidents && !string.IsNullOrWhiteSpace(CurrentDataItemRef?.EntityId);

		public bool HasNotifyButton
		{
			get => hasNotifyButton;
			set => Set(nameof(HasNotifyButton), ref hasNotifyButton, value);
		}

		public IList<DataItem> Items
		{
			get => items;
			set => Set(nameof(Items), ref items, value);
		}

		protected override string InstanceId
		{
			get
			{
				// When ViewArgs or its path is null the id becomes "-1", giving a key such as
				// "CalreMex.EvneRo.ViewModels.DataItemListViewModel(-1)".
				var instanceId = ViewArgs?.DataItemPath?.InstanceId ?? "-1";
				return $"{GetType()}({instanceId})";
			}
		}

		private DataItemRef CurrentDataItemRef
		{
			get => currentDataItemRef;
			set
			{
				// The dependent CanCreateIncident is announced only when Set reports that the ref
				// actually changed.
				if (Set(nameof(CurrentDataItemRef), ref currentDataItemRef, value))
				{
					RaisePropertyChanged(nameof(CanCreateIncident));
				}
			}
		}

		protected override async Task OnInitializeAsync()
		{
			// With no path there is nothing to load, so Items stays null and the busy state is
			// left untouched.
			if (ViewArgs.DataItemPath == null)
			{
				return;
			}

			var viewState = await GetViewStateAsync();
			// A saved view state wins over the passed path, so after a restore the user lands on
			// the sibling they last moved to, not the one first opened; a state saved without an
			// item falls back to the passed path.
			CurrentDataItemRef = viewState?.CurrentDataItemRef ?? ViewArgs.DataItemPath.TopItem;
			// The parent path is kept as passed and only the top item is replaced; the base setter
			// then rebuilds the title and breadcrumb menu.
			DataItemPath = new DataItemPath(ViewArgs.DataItemPath.ParentPath, CurrentDataItemRef);

			// Give the CanCreateIncident at least a chance to get set
			await Task.Delay(TimeSpan.FromMilliseconds(100));

			await LoadDataAsync();
		}

		/// <summary>
		/// Only the current ref is saved, and OnInitializeAsync prefers it over the passed path.
		/// </summary>
		protected override DataItemViewState OnSaveViewState() => new DataItemViewState
		{
			CurrentDataItemRef = CurrentDataItemRef
		};

		protected override void OnDisposing()
		{
			BusyViewModel?.Dispose(); 
		}

		private async Task LoadDataAsync()
		{
			try
			{
				// When StartLoadingAsync returns false the load is skipped, but the finally block
				// still calls FinishLoading.
				if (!await BusyViewModel.StartLoadingAsync(true))
				{
					return;
				}

				// Validate user. All we need to do here is follow up with the data loads that will require this call. If the server data has changed or web service failure, the call will handle.
				authenticationService.ValidateUserAsync().Forget();

				// Get the container, which should have the additional details
				parentDataItem = await dataService.GetDataItemForPathAsync(DataItemPath.ParentPath);
				// If the parent is null or the ref matches no child, the result is null, which
				// SetDataItem treats as no data.
				SetDataItem(parentDataItem?.GetDataItemForRef(CurrentDataItemRef));
			}
			finally
			{
				BusyViewModel.FinishLoading();
			}
		}

		private void SetDataItem(DataItem dataItem)
		{
			// A null item, a null child list and an empty child list all end in an empty list with
			// DataNotAvailable.
			if (dataItem?.Items != null && dataItem.Items.Any())
			{
				Items = dataItem.Items;
				BusyViewModel.LoadingStatus = LoadingStatus.DataAvailable;
			}
			else
			{
				Items = new List<DataItem>();
				BusyViewModel.LoadingStatus = LoadingStatus.DataNotAvailable;
			}

			UpdateState(dataItem);
		}

		private void UpdateState(DataItem dataItem)
		{
			// When there is no item, set all the defaults
			if (dataItem == null || parentDataItem == null || parentDataItem.Items.Count == 0)
			{
				// Clearing CurrentDataItemRef also turns CanCreateIncident off; DataItemPath is
				// left as it was.
				sectionId = null;
				HasNotifyButton = false;
				SiblingNavigationViewModel.HasSiblingNavigation = false;
				CurrentDataItemRef = null;
				SiblingNavigationViewModel.PreviousDataItem = null;
				SiblingNavigationViewModel.NextDataItem = null;
				return;
			}

			// Update the state from the data item
			sectionId = dataItem.SectionId;

			// The notify button needs at least one enabled channel and an item that has a
			// notification.
			var hasCapability =
				settingsService.AppSettings.CanSendMobileAppNotifications ||
				settingsService.AppSettings.CanSendSmsNotifications ||
				settingsService.AppSettings.CanSendEmailNotifications ||
				settingsService.AppSettings.CanSendVoiceNotifications;
			HasNotifyButton = hasCapability && dataItem.HasNotification;

			// Paging needs at least two children; a parent with one child hides it even when the
			// item allows sibling navigation.
			SiblingNavigationViewModel.HasSiblingNavigation = dataItem.HasSiblingNavigation && parentDataItem.Items.Count > 1;
			CurrentDataItemRef = new DataItemRef
			{
				Type = dataItem.Type,
				EntityId = dataItem.EntityId,
				Id = dataItem.Id,
				Name = dataItem.Name
			};
			// A new path per sibling updates the title and breadcrumb menu through the base
			// setter.
			DataItemPath = new DataItemPath(DataItemPath.ParentPath, CurrentDataItemRef);

			// ElementAtOrDefault yields null past either end, so index 0 has no previous and the
			// last index has no next; an item missing from the list gives -1, so previous is null
			// and next is the first child.
			var index = parentDataItem.Items.IndexOf(dataItem);
			SiblingNavigationViewModel.PreviousDataItem = parentDataItem.Items.ElementAtOrDefault(index - 1);
			SiblingNavigationViewModel.NextDataItem = parentDataItem.Items.ElementAtOrDefault(index + 1);
		}
	}
}
