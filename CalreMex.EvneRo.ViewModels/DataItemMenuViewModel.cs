/*
 * Base for data item views; it keeps a DataItemPath and turns it into the page title and a
 * breadcrumb menu. Each change to the path rebuilds the menu, with one entry per ancestor that
 * navigates back the matching number of pages, plus a final entry for the current page named by
 * the title.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.ViewModels
{
	public abstract class DataItemMenuViewModel<TViewArgs, TViewState> : ViewModel<TViewArgs, TViewState> where TViewArgs : ViewArgs where TViewState : ViewState
	{
		private DataItemPath dataItemPath;

		protected DataItemMenuViewModel(
			IAppLifetimeService appLifetimeService,
			IAppStateService appStateService,
			NavigationViewModel navigationViewModel,
			MenuViewModel menuViewModel)
			: base(appLifetimeService, appStateService)
		{
			NavigationViewModel = navigationViewModel;
			MenuViewModel = menuViewModel;

			GoBackCommand = new Common.Command(async () => await navigationViewModel.GoBackAsync(false));
		}

		public NavigationViewModel NavigationViewModel { get; }

		public MenuViewModel MenuViewModel { get; }

		public Common.Command GoBackCommand { get; }

		protected DataItemPath DataItemPath
		{
			get => dataItemPath;
			set
			{
				// Set returns false when the value is unchanged, so the title and menu are rebuilt
				// only on a real change.
				if (!Set(nameof(DataItemPath), ref dataItemPath, value))
				{
					return;
				}

				// The title must be set first because SetDynamicMenuItems uses it for the last
				// entry.
				Title = DataItemPath?.TopItem?.Name ?? LocalizedResources.DataItemView_UnknownDataItemLabel;
				SetDynamicMenuItems();
			}
		}

		private void SetDynamicMenuItems()
		{
			if (DataItemPath == null)
			{
				return;
			}

			var menuItems = new List<MenuItem>();
			for (var i = 0; i < DataItemPath.Count - 1; i++)
			{
				var dataItemRef = DataItemPath[i];
				// For a path of 3 refs, i=0 goes back 2 pages and i=1 goes back 1; the top ref is
				// not looped but added below as the current entry.
				var timesNavigateBack = DataItemPath.Count - i - 1;
				var menuItem = new MenuItem
				{
					Index = menuItems.Count,
					Name = dataItemRef.Name,
					Command = new Common.Command(async () => await NavigateAsync(timesNavigateBack))
				};
				menuItems.Add(menuItem);
			}
			menuItems.Add(new MenuItem { Index = menuItems.Count, Name = Title, IsCurrent = true });

			MenuViewModel.DynamicMenuItems = menuItems;
		}

		private async Task NavigateAsync(int timesNavigateBack)
		{
			MenuViewModel.IsMenuPresented = false;
			// Closes the menu and waits 250 ms before going back.
			await Task.Delay(TimeSpan.FromMilliseconds(250));
			await NavigationViewModel.GoBackAsync(false, timesNavigateBack);
		}
	}
}
