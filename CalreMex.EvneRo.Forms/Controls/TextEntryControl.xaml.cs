/*
 * A headed text entry whose inner layout binds to the control's own Header, Text, IsPassword,
 * Keyboard and IsEditingEnabled properties. Text uses two-way binding by default, so when a page
 * binds Text to a view model property, the text the user types is written back to that property.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls
{
    /// <summary>
    /// A headed entry; Text is two-way so what the user types reaches the view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextEntryControl : ContentView
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(string), typeof(TextEntryControl));

        /// <summary>
        /// With TwoWay as the default mode, a binding set on Text without a mode also writes
        /// changes back to its source. The text starts as null.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TextEntryControl), null, BindingMode.TwoWay);

        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(TextEntryControl), false);

        /// <summary>
        /// Keyboard.Default is used unless a page sets another keyboard.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(TextEntryControl), Keyboard.Default);

        /// <summary>
        /// True by default, so the entry is editable unless a page turns editing off.
        /// </summary>
        public static readonly BindableProperty IsEditingEnabledProperty =
            BindableProperty.Create(nameof(IsEditingEnabled), typeof(bool), typeof(TextEntryControl), true);

        public TextEntryControl()
        {
            InitializeComponent();

            // Only the inner layout binds to this control; bindings the page sets on it keep the
            // page's context.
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

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        /// <summary>
        /// The converter lets XAML name the keyboard as text, for example "Numeric", instead of
        /// building a Keyboard object.
        /// </summary>
        [TypeConverter(typeof(KeyboardTypeConverter))]
        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public bool IsEditingEnabled
        {
            get => (bool)GetValue(IsEditingEnabledProperty);
            set => SetValue(IsEditingEnabledProperty, value);
        }
    }
}
