/*
 * Uses a centred BodyLabel as its content and starts hidden. Each change of Status sets IsVisible
 * to whether Status is DataNotAvailable, and each new DataNotAvailableText is copied into the
 * label.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Localization;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    /// <summary>
    /// Lies over a list and shows DataNotAvailableText only when Status is DataNotAvailable;
    /// otherwise it is hidden so the list below takes the taps.
    /// </summary>
    public class LoadingStatusControl : ContentView
    {
        /// <summary>
        /// The default is Loading, and the callback runs only on a change, so a control whose
        /// Status is never set stays hidden as the constructor left it.
        /// </summary>
        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create(nameof(Status), typeof(LoadingStatus), typeof(LoadingStatusControl), LoadingStatus.Loading,
                propertyChanged: OnStatusPropertyChanged);

        /// <summary>
        /// The callback writes to label, which exists only after the constructor; the default
        /// localized message instead reaches the label through Text = DataNotAvailableText below.
        /// </summary>
        public static readonly BindableProperty DataNotAvailableTextProperty =
            BindableProperty.Create(nameof(DataNotAvailableText), typeof(string), typeof(LoadingStatusControl), LocalizedResources.View_NoDataAvailableMessage,
                propertyChanged: (bindable, oldValue, newValue) => ((LoadingStatusControl)bindable).label.Text = (string)newValue);

        private readonly BodyLabel label;

        public LoadingStatusControl()
        {
            label = new BodyLabel
            {
                Text = DataNotAvailableText,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(16)
            };
            Content = label;
            // Hidden at the start to match the Loading default, because no Status callback has run
            // yet.
            IsVisible = false;
        }

        public LoadingStatus Status
        {
            get => (LoadingStatus)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        public string DataNotAvailableText
        {
            get => (string)GetValue(DataNotAvailableTextProperty);
            set => SetValue(DataNotAvailableTextProperty, value);
        }

        private static void OnStatusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (LoadingStatusControl)bindable;
            control.IsVisible = control.Status == LoadingStatus.DataNotAvailable;
        }
    }
}
