/*
 * Declares the bindable properties of the action bar and, once its template is applied, builds a
 * slide-in navigation menu beside it. Most properties pass changes to static callbacks. The menu
 * panel uses this control as its binding context, so it sees the same title, menu items and
 * commands. The panel and a full-size underlay are added as siblings to the parent Grid and span
 * every row and column, so they can cover the page rather than just the bar. Nothing is built when
 * the parent is not a Grid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = CalreMex.EvneRo.ViewModels.MenuItem;

namespace CalreMex.EvneRo.Forms.Controls
{
    public partial class ActionBarControl : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(ActionBarControl), default(string),
                BindingMode.OneWay);

        public static readonly BindableProperty HasMenuProperty = BindableProperty.Create("HasMenu",
            typeof(bool), typeof(ActionBarControl), false,
            BindingMode.OneWay, null, OnHasMenuPropertyChanged);

        /// <summary>
        /// Two-way, so a value set from the control's side is pushed back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsMenuPresentedProperty = BindableProperty.Create("IsMenuPresented",
            typeof(bool), typeof(ActionBarControl), false,
            BindingMode.TwoWay, null, OnIsMenuPresentedPropertyChanged);

        /// <summary>
        /// No change callback is registered, so replacing this list runs no handler of this
        /// control.
        /// </summary>
        public static readonly BindableProperty DynamicMenuItemsProperty = BindableProperty.Create("DynamicMenuItems",
            typeof(IList<MenuItem>), typeof(ActionBarControl), null,
            BindingMode.TwoWay, null, null);

        public static readonly BindableProperty MenuItemsProperty = BindableProperty.Create("MenuItems",
            typeof(IList<MenuItem>), typeof(ActionBarControl), null,
            BindingMode.TwoWay, null, null);

        public static readonly BindableProperty HideMenuCommandProperty = BindableProperty.Create("HideMenuCommand",
            typeof(ICommand), typeof(ActionBarControl), default(ICommand),
            BindingMode.OneWay);

        public static readonly BindableProperty MenuItemSelectedCommandProperty =
            BindableProperty.Create("MenuItemSelectedCommand", typeof(ICommand), typeof(ActionBarControl),
                default(ICommand),
                BindingMode.OneWay);

        public static readonly BindableProperty HasGoBackButtonProperty = BindableProperty.Create("HasGoBackButton",
            typeof(bool), typeof(ActionBarControl), false, BindingMode.OneWay, null, OnHasGoBackButtonPropertyChanged);

        public static readonly BindableProperty GoBackCommandProperty =
            BindableProperty.Create("GoBackCommand", typeof(ICommand), typeof(ActionBarControl), default(ICommand),
                BindingMode.OneWay, null, OnGoBackCommandPropertyChanged);

        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create("IsBusy", typeof(bool),
            typeof(ActionBarControl), false, BindingMode.OneWay, null, OnIsBusyPropertyChanged);

        public static readonly BindableProperty HasNotifyButtonProperty = BindableProperty.Create("HasNotifyButton",
            typeof(bool), typeof(ActionBarControl), false, BindingMode.OneWay, null, OnHasNotifyButtonPropertyChanged);

        public static readonly BindableProperty NotifyCommandProperty =
            BindableProperty.Create("NotifyCommand", typeof(ICommand), typeof(ActionBarControl), default(ICommand),
                BindingMode.OneWay, null, OnNotifyCommandPropertyChanged);

        /// <summary>
        /// Shares its change callback with NextItemCommandProperty, so one method handles both
        /// commands.
        /// </summary>
        public static readonly BindableProperty PreviousItemCommandProperty = BindableProperty.Create(
            "PreviousItemCommand", typeof(ICommand), typeof(ActionBarControl), default(ICommand), BindingMode.OneWay,
            null, OnItemCommandPropertyChanged);

        public static readonly BindableProperty NextItemCommandProperty = BindableProperty.Create("NextItemCommand",
            typeof(ICommand), typeof(ActionBarControl), default(ICommand), BindingMode.OneWay, null,
            OnItemCommandPropertyChanged);

        /// <summary>
        /// Uses the default binding mode, has no change callback and starts at 0.
        /// </summary>
        public static readonly BindableProperty BadgeNumberProperty =
            BindableProperty.Create("BadgeNumber", typeof(int), typeof(ActionBarControl), 0);

        /// <summary>
        /// Builds the slide-in menu; ShowMenuAsync calls this on the first open.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            LoadUnderlayAndMenu();
        }

        private void LoadUnderlayAndMenu()
        {
            // Only a Grid parent can host the sibling underlay and panel; with any other parent,
            // or none, the method returns without creating either.
            if (!(Parent is Grid parent))
            {
                return;
            }

            // Read once here, so it is the parent's width at template time and is not updated by
            // later resizes.
            var parentWidth = parent.Width;

            menuUnderlay = new ContentView();
            // Starts hidden, so it neither draws nor takes input until it is made visible.
            menuUnderlay.IsVisible = false;
            if (Device.RuntimePlatform == Device.iOS)
            {
                //Add here margin so the menu underaly panel cover everything in ios
                menuUnderlay.Margin = new Thickness(-48, 0, -48, -34);
            }

            menuControl = new NavigationMenuPanelControl();
            // Binding to this control lets the panel's bindings reach properties such as MenuItems
            // and MenuItemSelectedCommand directly.
            menuControl.BindingContext = this;

            //We move the position of the control in the X axis or keep it hidden if animation is disabled. 
            //It's important to set this here in the code behind, so the control initially is covered by the ActionBarControl later.
            if (isAnimationDisabled)
            {
                menuControl.IsVisible = false;
            }
            else
            {
                // Shifting left by the parent's full width places the panel just past the left
                // edge; a 360-wide grid gives TranslationX -360.
                menuControl.TranslationX = -parentWidth;
            }

            //We add the Underlay view to the grid that is holding this control so it appears in the same level of the row below the Action bar
            parent.Children.Add(menuUnderlay);
            // A Grid without row definitions has one implicit row, so no span is needed; with 3
            // rows the span becomes 3, covering rows 0 to 2 because no row is set.
            if (parent.RowDefinitions.Count > 0)
            {
                Grid.SetRowSpan(menuUnderlay, parent.RowDefinitions.Count);
            }

            if (parent.ColumnDefinitions.Count > 0)
            {
                Grid.SetColumnSpan(menuUnderlay, parent.ColumnDefinitions.Count);
            }

            //We order this grid to occupy all rows that the grid contains
            parent.Children.Add(menuControl);
            // The panel is added after the underlay, so it is drawn above it; it gets the same row
            // and column spans.
            if (parent.RowDefinitions.Count > 0)
            {
                Grid.SetRowSpan(menuControl, parent.RowDefinitions.Count);
            }

            if (parent.ColumnDefinitions.Count > 0)
            {
                Grid.SetColumnSpan(menuControl, parent.ColumnDefinitions.Count);
            }
        }
    }
}
