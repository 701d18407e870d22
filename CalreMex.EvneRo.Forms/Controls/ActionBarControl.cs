/*
 * A top action bar control whose own properties feed its layout through bindings, and whose static
 * property-changed handlers keep its derived state in step. Changes to the menu flag and the
 * go-back flag raise change notifications for the three computed button-visibility properties, and
 * then recompute the iOS title margins. On iOS and Android, IsMenuPresented drives ShowMenuAsync,
 * which slides a menu panel in or out and shows or hides a dimming underlay. Size changes keep a
 * closed panel parked off-screen to the left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Services;
using Command = CalreMex.EvneRo.Common.Command;
using MenuItem = CalreMex.EvneRo.ViewModels.MenuItem;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace CalreMex.EvneRo.Forms.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActionBarControl : ContentView
	{
		#region constructor

		public ActionBarControl()
		{
			InitializeComponent();
			// Points LayoutRoot's bindings at the control itself, so the layout binds straight to
			// these properties and not to whatever context the host page passes down.
			this.LayoutRoot.BindingContext = this;

			// A resize changes how far the closed panel must sit off-screen, so each size change
			// re-parks it.
			this.SizeChanged += OnActionBarControlSizeChanged;
		}

		#endregion constructor

		#region field

		/// <summary>
		/// Menu views that ShowMenuAsync and UpdateNavigationMenuPanel treat as possibly null; both
		/// methods return early while menuControl is null.
		/// </summary>
		private View menuUnderlay;
		private View menuControl;
		/// <summary>
		/// The panel's logical state. It is set before the slide animation finishes, so it can
		/// differ from the bound IsMenuPresented while an animation runs.
		/// </summary>
		private bool isMenuOpen;

		/// <summary>
		/// When set, slides finish with zero duration and the panel's IsVisible is toggled, which
		/// gives tests a state they can check at once.
		/// </summary>
		private bool isAnimationDisabled;

		#endregion field

		#region property

		public string Title
		{
			get => (string)GetValue(TitleProperty);
			set => SetValue(TitleProperty, value);
		}

		public bool HasMenu
		{
			get => (bool)GetValue(HasMenuProperty);
			set => SetValue(HasMenuProperty, value);
		}

		public bool IsMenuPresented
		{
			get => (bool)GetValue(IsMenuPresentedProperty);
			set => SetValue(IsMenuPresentedProperty, value);
		}

		public IList<MenuItem> DynamicMenuItems
		{
			get => (IList<MenuItem>)GetValue(DynamicMenuItemsProperty);
			set => SetValue(DynamicMenuItemsProperty, value);
		}

		public IList<MenuItem> MenuItems
		{
			get => (IList<MenuItem>)GetValue(MenuItemsProperty);
			set => SetValue(MenuItemsProperty, value);
		}

		public ICommand HideMenuCommand
		{
			get => (ICommand)GetValue(HideMenuCommandProperty);
			set => SetValue(HideMenuCommandProperty, value);
		}

		public ICommand MenuItemSelectedCommand
		{
			get => (ICommand)GetValue(MenuItemSelectedCommandProperty);
			set => SetValue(MenuItemSelectedCommandProperty, value);
		}

		public bool HasGoBackButton
		{
			get => (bool)GetValue(HasGoBackButtonProperty);
			set => SetValue(HasGoBackButtonProperty, value);
		}

		public ICommand GoBackCommand
		{
			get => (ICommand)GetValue(GoBackCommandProperty);
			set => SetValue(GoBackCommandProperty, value);
		}

		public bool IsBusy
		{
			get => (bool)GetValue(IsBusyProperty);
			set => SetValue(IsBusyProperty, value);
		}

		public bool HasNotifyButton
		{
			get => (bool)GetValue(HasNotifyButtonProperty);
			set => SetValue(HasNotifyButtonProperty, value);
		}

		public ICommand NotifyCommand
		{
			get => (ICommand)GetValue(NotifyCommandProperty);
			set => SetValue(NotifyCommandProperty, value);
		}

		public ICommand PreviousItemCommand
		{
			get => (ICommand)GetValue(PreviousItemCommandProperty);
			set => SetValue(PreviousItemCommandProperty, value);
		}

		public ICommand NextItemCommand
		{
			get => (ICommand)GetValue(NextItemCommandProperty);
			set => SetValue(NextItemCommandProperty, value);
		}

		public int BadgeNumber
		{
			get => (int)GetValue(BadgeNumberProperty);
			set => SetValue(BadgeNumberProperty, value);
		}

		/// <summary>
		/// At most one of these three is true: menu only, go-back only, or both. When neither flag
		/// is set, all three are false. They are not bindable, so the two flag handlers raise their
		/// change notifications by hand.
		/// </summary>
		public bool IsMenuButtonVisible => this.HasMenu && !this.HasGoBackButton;

		public bool IsGoBackButtonVisible => !this.HasMenu && this.HasGoBackButton;

		public bool IsGoBackAndMenuButtonsVisible => this.HasMenu && this.HasGoBackButton;

		#endregion property

		#region method

		/// <summary>
		/// Disable all animations in this control. Used for testing only.
		/// </summary>
		public void DisableAnimations()
		{
			this.isAnimationDisabled = true;
		}

		private static void OnHasMenuPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is ActionBarControl control))
				return;

			control.OnPropertyChanged(nameof(IsMenuButtonVisible));
			control.OnPropertyChanged(nameof(IsGoBackButtonVisible));
			control.OnPropertyChanged(nameof(IsGoBackAndMenuButtonsVisible));

			control.UpdateTitleContentView();
		}

		private static void OnHasGoBackButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (!(bindable is ActionBarControl control))
				return;

			control.OnPropertyChanged(nameof(IsMenuButtonVisible));
			control.OnPropertyChanged(nameof(IsGoBackButtonVisible));
			control.OnPropertyChanged(nameof(IsGoBackAndMenuButtonsVisible));

			control.UpdateTitleContentView();
		}

		private static void OnGoBackCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as ActionBarControl)?.UpdateTitleContentView();
		}

		private static void OnIsBusyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as ActionBarControl)?.UpdateTitleContentView();
		}

		private static void OnHasNotifyButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as ActionBarControl)?.UpdateTitleContentView();
		}

		private static void OnNotifyCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as ActionBarControl)?.UpdateTitleContentView();
		}

		private static void OnItemCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as ActionBarControl)?.UpdateTitleContentView();
		}

		private static async void OnIsMenuPresentedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// The menu slides only on iOS and Android, so on other platforms a change to
			// IsMenuPresented is ignored here.
			if (Device.RuntimePlatform != Device.iOS && Device.RuntimePlatform != Device.Android)
				return;

			if (!(bindable is ActionBarControl control))
				return;

			await control.ShowMenuAsync((bool)newValue);
		}

		private async Task ShowMenuAsync(bool show)
		{
			if (this.menuControl == null && !show)
			{
				// Safe to exit if already closed
				return;
			}
			if (this.menuControl == null)
			{
				// Because OnApplyTemplate is not called in iOS, we'll need to call it here
				OnApplyTemplate();
			}
			if (this.menuControl == null)
			{
				// Should never happen. But add code to gracefully handle it above.
				return;
			}
			// Stops repeated requests for the same state from restarting an animation. Because
			// isMenuOpen changes before the await, a request that comes mid-slide reverses the
			// slide.
			if (this.isMenuOpen == show)
			{
				// Nothing to do if already in the desired state
				return;
			}
			if (this.isMenuOpen)
			{
				// Mark the panel as closed although it is still animating out, so an open request
				// during the slide-out slides it back in.
				this.isMenuOpen = false;

				// Hide the underlay
				this.menuUnderlay.IsVisible = false;
				// The alpha values here are on the 0–255 scale, so 0 is fully transparent and the
				// open state's 128 is roughly half-opaque black.
				this.menuUnderlay.BackgroundColor = Color.FromRgba(0, 0, 0, 0);

				// Slide the navigation panel itself
				if (this.isAnimationDisabled)
				{
					await this.menuControl.TranslateTo(0, 0, 0);

					// Hide the views after animation for better testability
					this.menuControl.IsVisible = false;
				}
				else
				{
					// Slides the panel left by its own width, which puts its right edge at the
					// control's left edge and hides it.
					await this.menuControl.TranslateTo(-this.menuControl.Width, 0, 250, Easing.CubicOut);
				}
			}
			else
			{
				// Mark the panel as open although it is still animating in
				this.isMenuOpen = true;

				// Show the underlay
				this.menuUnderlay.IsVisible = true;
				this.menuUnderlay.BackgroundColor = Color.FromRgba(0, 0, 0, 128);

				// Slide the navigation panel itself
				if (this.isAnimationDisabled)
				{
					await this.menuControl.TranslateTo(0, 0, 0);
					this.menuControl.IsVisible = true;
				}
				else
				{
					// Brings the panel back to its laid-out position. UpdateNavigationMenuPanel
					// started it off-screen at minus the parent grid's width.
					await this.menuControl.TranslateTo(0, 0, 250, Easing.CubicOut);
				}
			}
		}

		private void UpdateTitleContentView()
		{
			// The margin only concerns the iOS title view. Other platforms return at once.
			if (Device.RuntimePlatform != Device.iOS)
				return;

			// Counts the buttons on each side, then reserves the larger count on both sides so the
			// title stays centred. With menu and go-back both shown (left 2), plus IsBusy and a
			// notify button (right 2), the max is 2, so x = 16 + 38·2 = 92.
			int leftButtonCount = (this.IsMenuButtonVisible ? 1 : 0)
				+ (this.IsGoBackButtonVisible ? 1 : 0)
				+ (this.IsGoBackAndMenuButtonsVisible ? 2 : 0);

			int rightButtonCount = (this.IsBusy ? 1 : 0)
				+ (this.HasNotifyButton ? 1 : 0)
				+ (this.PreviousItemCommand == null ? 0 : 1)
				+ (this.NextItemCommand == null ? 0 : 1);

			int maxButtonCount = Math.Max(leftButtonCount, rightButtonCount);
			double x = 16 + 38 * maxButtonCount;

			this.IosTitleContentView.Margin = new Thickness(x, 2, x, 0);
		}

		private void OnActionBarControlSizeChanged(object sender, EventArgs e)
		{
			UpdateNavigationMenuPanel();
		}

		private void UpdateNavigationMenuPanel()
		{
			if (this.menuControl == null)
			{
				return;
			}

			// The off-screen offset comes from the parent grid's width. If the parent is not a
			// Grid, the panel is left where it is.
			if (!(this.Parent is Grid parentGrid)) return;

			double width = parentGrid.Width;

			// An open panel must not be pushed off-screen by a resize, so only a closed panel is
			// re-parked.
			if (this.IsMenuPresented) return;

			// Slide the navigation panel itself
			if (this.isAnimationDisabled)
			{
				this.menuControl.IsVisible = false;
			}
			else
			{
				this.menuControl.TranslationX = -width;
			}
		}

		/// <summary>
		/// Returns a new command on each read. Executing it flips IsMenuPresented, and on iOS and
		/// Android OnIsMenuPresentedPropertyChanged turns that new value into a ShowMenuAsync call.
		/// </summary>
		public ICommand MenuCommand => new Command(() => IsMenuPresented = !IsMenuPresented);

		#endregion method
	}
}
