/*
 * Exposes Header, Text and ShowSeparator as bindable properties that a page can bind or set, while
 * the XAML layout inside binds to this control itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls
{
    public partial class HeadedLabelControl : ContentView
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(string), typeof(HeadedLabelControl));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(HeadedLabelControl));

        /// <summary>
        /// ShowSeparator defaults to true, so the separator shows unless a consumer sets it to
        /// false.
        /// </summary>
        public static readonly BindableProperty ShowSeparatorProperty =
            BindableProperty.Create(nameof(ShowSeparator), typeof(bool), typeof(HeadedLabelControl), true);

        public HeadedLabelControl()
        {
            InitializeComponent();

            // InitializeComponent must run first because it creates LayoutRoot. Only LayoutRoot is
            // pointed at this instance, so the control's own BindingContext can still inherit from
            // the page and outside bindings keep resolving.
            LayoutRoot.BindingContext = this;
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool ShowSeparator
        {
            get => (bool)GetValue(ShowSeparatorProperty);
            set => SetValue(ShowSeparatorProperty, value);
        }
    }
}
