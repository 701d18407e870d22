/*
 * Shows heading text through NonEmptyText, which is derived from Text by ToNonEmpty with the
 * localized View_NoneLabel as fallback. It keeps bindings current by raising a change notification
 * for NonEmptyText whenever Text changes.
 */
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeadingFieldListItemControl : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(HeadingFieldListItemControl), propertyChanged: OnTextPropertyChanged);

        public HeadingFieldListItemControl()
        {
            InitializeComponent();

            LayoutRoot.BindingContext = this;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// This is a computed property, not a bindable one, so bindings on it refresh only through
        /// the notification raised in OnTextPropertyChanged.
        /// </summary>
        public string NonEmptyText => Text.ToNonEmpty(LocalizedResources.View_NoneLabel);

        private static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The callback is static, so the control instance is recovered from the bindable
            // argument.
            if (!(bindable is HeadingFieldListItemControl control))
            {
                return;
            }

            control.OnPropertyChanged(nameof(NonEmptyText));
        }
    }
}
