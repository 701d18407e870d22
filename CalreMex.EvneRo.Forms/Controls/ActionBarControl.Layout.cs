/*
 * Builds the action bar's view tree in code. A root grid holds an iOS-only strip, pulled above the
 * bar by a negative top margin, and a three-row, eight-column bar grid. Each child is placed with
 * PlaceInGrid and takes colors, sizes and icons from Application.Current resources through
 * GetResource, so those keys must exist before InitializeComponent runs. Visibility, title text
 * and commands are bound by path to the BindingContext, while ForPlatform picks per-platform
 * margins and visibility.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using CalreMex.EvneRo.Common.Constants;
using CalreMex.EvneRo.Forms.Behaviors;

namespace CalreMex.EvneRo.Forms.Controls
{
    public partial class ActionBarControl : ContentView
    {
        private Grid LayoutRoot;
        private ActionBarTitleLabel IosTitleContentView;

        /// <summary>
        /// Columns 0 and 7 are fixed 16-unit gutters and column 3 is the only star column. Several
        /// controls share cells: the menu grids and back button sit at row 1, columns 0–1, and the
        /// next and notification buttons both sit at column 6 with span 2, so their bound
        /// visibility flags decide which one shows.
        /// </summary>
        private void InitializeComponent()
        {
            SetDynamicResource(HeightRequestProperty, "ActionBarHeightDouble");

            LayoutRoot = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            var iosStatusBarBackground = new ContentView
            {
                HeightRequest = 48,
                Margin = new Thickness(0, -48, 0, 0),
                BackgroundColor = GetResource<Color>("BrandingColor"),
                VerticalOptions = LayoutOptions.Start,
                IsVisible = ForPlatform(false, true)
            };
            LayoutRoot.Children.Add(iosStatusBarBackground);

            var barGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = GetResource<Color>("BrandingColor")
            };

            barGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var actionBarRow = new RowDefinition();
            ((IDynamicResourceHandler)actionBarRow).SetDynamicResource(RowDefinition.HeightProperty, "ActionBarHeightGridLength");
            barGrid.RowDefinitions.Add(actionBarRow);
            barGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            barGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });
            barGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            barGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            barGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            barGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            barGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            barGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            barGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });

            // Status bar placeholder
            var statusBarPlaceholder = new ContentView
            {
                HeightRequest = GetResource<double>("StatusBarPlaceholderHeight")
            };
            statusBarPlaceholder.SetDynamicResource(IsVisibleProperty, "ShowLegacyStatusBar");
            PlaceInGrid(statusBarPlaceholder, 0, 0, 8);
            barGrid.Children.Add(statusBarPlaceholder);

            // Centered title (iOS)
            IosTitleContentView = new ActionBarTitleLabel
            {
                Margin = new Thickness(70, 2, 70, 0),
                TextColor = GetResource<Color>("PageBackgroundColor"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                IsVisible = ForPlatform(false, true)
            };
            IosTitleContentView.SetBinding(Label.TextProperty, "Title");
            PlaceInGrid(IosTitleContentView, 1, 0, 8);
            barGrid.Children.Add(IosTitleContentView);

            // Left aligned title (Android)
            var androidTitle = new ActionBarTitleLabel
            {
                TextColor = GetResource<Color>("PageBackgroundColor"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                IsVisible = ForPlatform(true, false),
                Margin = ForPlatform(new Thickness(0, -1, 0, -1), default(Thickness))
            };
            androidTitle.SetBinding(Label.TextProperty, "Title");
            PlaceInGrid(androidTitle, 1, 3, 1);
            barGrid.Children.Add(androidTitle);

            // Menu button
            var menuGrid = CreateMenuButtonGrid(
                "IsMenuButtonVisible",
                ForPlatform(default(Thickness), new Thickness(0, -5, 0, -5)));
            barGrid.Children.Add(menuGrid);

            // Menu button next to the back button
            var goBackMenuGrid = CreateMenuButtonGrid(
                "IsGoBackAndMenuButtonsVisible",
                ForPlatform(new Thickness(0, 0, -10, 0), new Thickness(0, -5, 0, -5)));
            barGrid.Children.Add(goBackMenuGrid);

            // Back button
            var goBackButton = CreateIconButton("IconBackArrow", "GoBackCommand",
                ForPlatform(default(Thickness), new Thickness(0, -5, 0, -5)));
            goBackButton.SetBinding(IsVisibleProperty, "IsGoBackButtonVisible");
            PlaceInGrid(goBackButton, 1, 0, 2);
            barGrid.Children.Add(goBackButton);

            // Back button next to the menu button
            var goBackWithMenuButton = CreateIconButton("IconBackArrow", "GoBackCommand",
                ForPlatform(new Thickness(-11, 0, -4, 0), new Thickness(-16, -5, 0, -5)));
            goBackWithMenuButton.SetBinding(IsVisibleProperty, "IsGoBackAndMenuButtonsVisible");
            PlaceInGrid(goBackWithMenuButton, 1, 2, 1);
            barGrid.Children.Add(goBackWithMenuButton);

            // Busy indicator
            var busyIndicator = new ActivityIndicator
            {
                WidthRequest = GetResource<double>("ActivityIndicatorSize"),
                HeightRequest = GetResource<double>("ActivityIndicatorSize"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White,
                Margin = ForPlatform(new Thickness(16, 0, 0, 0), new Thickness(8, 8, -4, 8))
            };
            busyIndicator.SetBinding(IsVisibleProperty, "IsBusy");
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            PlaceInGrid(busyIndicator, 1, 4, 1);
            barGrid.Children.Add(busyIndicator);

            // Previous item button
            var previousItemButton = CreateIconButton("IconUpArrow", "PreviousItemCommand",
                ForPlatform(new Thickness(0, 0, -8, 0), new Thickness(0, -5, -8, -5)));
            previousItemButton.SetBinding(IsVisibleProperty,
                new Binding("PreviousItemCommand", converter: GetResource<IValueConverter>("ObjectToBooleanConverter")));
            var previousItemBehaviors = new BehaviorCollection();
            previousItemBehaviors.Add(new OpacityOnDisabledBehavior());
            previousItemButton.SetValue(Interaction.BehaviorsProperty, previousItemBehaviors);
            PlaceInGrid(previousItemButton, 1, 5, 1);
            barGrid.Children.Add(previousItemButton);

            // Next item button
            var nextItemButton = CreateIconButton("IconDownArrow", "NextItemCommand",
                ForPlatform(new Thickness(-8, 0, 0, 0), new Thickness(-8, -5, 0, -5)));
            nextItemButton.SetBinding(IsVisibleProperty,
                new Binding("NextItemCommand", converter: GetResource<IValueConverter>("ObjectToBooleanConverter")));
            var nextItemBehaviors = new BehaviorCollection();
            nextItemBehaviors.Add(new OpacityOnDisabledBehavior());
            nextItemButton.SetValue(Interaction.BehaviorsProperty, nextItemBehaviors);
            PlaceInGrid(nextItemButton, 1, 6, 2);
            barGrid.Children.Add(nextItemButton);

            // Notification button
            var notifyButton = CreateIconButton("IconAppBarBell", "NotifyCommand",
                ForPlatform(new Thickness(-8, 0, 0, 0), new Thickness(-8, -5, 0, -5)));
            notifyButton.SetBinding(IsVisibleProperty, "HasNotifyButton");
            PlaceInGrid(notifyButton, 1, 6, 2);
            barGrid.Children.Add(notifyButton);

            // Bottom separator (iOS)
            var separator = new HorizontalSeparator
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 76),
                IsVisible = ForPlatform(false, true)
            };
            PlaceInGrid(separator, 2, 0, 8);
            barGrid.Children.Add(separator);

            LayoutRoot.Children.Add(barGrid);

            Content = LayoutRoot;
        }

        private Grid CreateMenuButtonGrid(string visibilityPath, Thickness margin)
        {
            var menuGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                WidthRequest = GetResource<double>("AppBarIconSize"),
                HeightRequest = GetResource<double>("AppBarIconSize"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = margin
            };
            menuGrid.SetBinding(IsVisibleProperty, visibilityPath);
            // Both menu grids land in the same cell as the back button.
            PlaceInGrid(menuGrid, 1, 0, 2);

            // The button gets no margin of its own because the enclosing grid carries the platform
            // margin.
            var menuButton = CreateIconButton("IconMenu", "MenuCommand", default(Thickness));
            menuGrid.Children.Add(menuButton);

            var badge = new BadgeControl
            {
                TextColor = GetResource<Color>("BrandingColor"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                InputTransparent = true,
                Margin = ForPlatform(new Thickness(0, 5, 5, 0), new Thickness(0, 7, 5, 0))
            };
            // One-way: the badge's two-way default would write the count back onto BadgeNumber,
            // which drops the bar's own one-way binding to the view model.
            badge.SetBinding(BadgeControl.NumberProperty, "BadgeNumber", BindingMode.OneWay);
            // Added after the button so it draws on top, and InputTransparent lets taps pass
            // through to the button.
            menuGrid.Children.Add(badge);

            return menuGrid;
        }

        private static ImageButton CreateIconButton(string iconKey, string commandPath, Thickness margin)
        {
            var button = new ImageButton
            {
                Source = GetResource<ImageSource>(iconKey),
                BackgroundColor = Color.Transparent,
                WidthRequest = GetResource<double>("AppBarIconSize"),
                HeightRequest = GetResource<double>("AppBarIconSize"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = margin
            };
            button.SetBinding(ImageButton.CommandProperty, commandPath);
            return button;
        }

        private static void PlaceInGrid(BindableObject view, int row, int column, int columnSpan)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            // A span of 1 is the grid's default, so only wider spans are set.
            if (columnSpan > 1)
            {
                Grid.SetColumnSpan(view, columnSpan);
            }
        }

        private static T GetResource<T>(string key)
        {
            // A missing key or a value of another type throws rather than yielding a default.
            return (T)Application.Current.Resources[key];
        }

        private static T ForPlatform<T>(T android, T iOS, T defaultValue = default(T))
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return iOS;
                default:
                    // Any other platform gets defaultValue, which is default(T) unless passed, so
                    // ForPlatform(false, true) gives false there.
                    return defaultValue;
            }
        }
    }
}
