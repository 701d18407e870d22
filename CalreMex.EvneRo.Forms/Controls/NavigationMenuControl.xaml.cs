/*
 * A Xamarin.Forms content view that exposes a navigation menu's settings as bindable properties: a
 * menu-button flag, hide and select commands, and two item lists. The constructor makes the view
 * the binding context of its layout root, so the XAML children bind straight to these properties.
 * When a new MenuItems list is set, on iOS only, the last layout row is resized to 48 units per
 * item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalreMex.EvneRo.Forms.Extensions;
using CalreMex.EvneRo.ViewModels;
using MenuItem = CalreMex.EvneRo.ViewModels.MenuItem;

// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable PossibleNullReferenceException

namespace CalreMex.EvneRo.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationMenuControl : ContentView
    {
        /// <summary>
        /// Defaults to false and binds two-way.
        /// </summary>
        public static readonly BindableProperty HasMenuButtonProperty = BindableProperty.Create(
            nameof(HasMenuButton), typeof(bool), typeof(NavigationMenuControl), false, BindingMode.TwoWay);

        public static readonly BindableProperty HideMenuCommandProperty = BindableProperty.Create(
            nameof(HideMenuCommand), typeof(ICommand), typeof(NavigationMenuControl), default(ICommand), BindingMode.TwoWay);

        /// <summary>
        /// Has no change callback, so setting this list never resizes the layout.
        /// </summary>
        public static readonly BindableProperty DynamicMenuItemsProperty = BindableProperty.Create(
            nameof(DynamicMenuItems), typeof(IList<MenuItem>), typeof(NavigationMenuControl), default(IList<MenuItem>), BindingMode.TwoWay);

        /// <summary>
        /// The callback runs only when a different list instance is assigned; adding or removing
        /// items in the current list does not re-run the resize.
        /// </summary>
        public static readonly BindableProperty MenuItemsProperty = BindableProperty.Create(
            nameof(MenuItems), typeof(IList<MenuItem>), typeof(NavigationMenuControl), default(IList<MenuItem>), BindingMode.TwoWay,
            propertyChanged: OnMenuItemsPropertyChanged);

        public static readonly BindableProperty MenuItemSelectedCommandProperty = BindableProperty.Create(
            nameof(MenuItemSelectedCommand), typeof(ICommand), typeof(NavigationMenuControl), default(ICommand), BindingMode.TwoWay);

        public NavigationMenuControl()
        {
            // Must run before LayoutRoot is touched, because it creates the elements named in the
            // XAML.
            InitializeComponent();

            // Make this control available as a BindingContext for child controls.
            LayoutRoot.BindingContext = this;
        }

        public bool HasMenuButton
        {
            get => (bool)GetValue(HasMenuButtonProperty);
            set => SetValue(HasMenuButtonProperty, value);
        }

        public ICommand HideMenuCommand
        {
            get => (ICommand)GetValue(HideMenuCommandProperty);
            set => SetValue(HideMenuCommandProperty, value);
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

        public ICommand MenuItemSelectedCommand
        {
            get => (ICommand)GetValue(MenuItemSelectedCommandProperty);
            set => SetValue(MenuItemSelectedCommandProperty, value);
        }

        static void OnMenuItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Ignores any other bindable type.
            if (!(bindable is NavigationMenuControl control)) return;
            control.UpdateMenuItemsLayoutOnIos();
        }

        void UpdateMenuItemsLayoutOnIos()
        {
            // Other platforms keep the row height set in the XAML.
            if (Device.RuntimePlatform != Device.iOS) return;

            // Resize the last row of LayoutRoot to fit the menu items.
            var itemCount = MenuItems?.Count ?? 0;
            // LayoutRoot needs at least one row definition here. For example, 5 items give 5 × 48
            // = 240, and a null list counts as 0, which collapses the row.
            LayoutRoot.RowDefinitions.Last().Height = itemCount * 48;
        }
    }
}
