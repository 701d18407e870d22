/*
 * Makes the control itself the binding context of its inner LayoutRoot, so values set on IconType,
 * Name and Description reach the row's layout. HasIcon is derived from IconType and is announced
 * whenever IconType changes.
 */
using CalreMex.EvneRo.Common.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls
{
    /// <summary>
    /// A list row of a data item: its icon, name and description.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailedListItemControl : ContentView
    {
        /// <summary>
        /// HasIcon has no bindable property of its own, so this callback raises PropertyChanged for
        /// it by name. Without this callback, a binding to HasIcon would keep its first value.
        /// </summary>
        public static readonly BindableProperty IconTypeProperty =
            BindableProperty.Create(nameof(IconType), typeof(IconType), typeof(DetailedListItemControl), IconType.None,
                propertyChanged: (bindable, oldValue, newValue) => ((DetailedListItemControl)bindable).OnPropertyChanged(nameof(HasIcon)));

        public static readonly BindableProperty NameProperty =
            BindableProperty.Create(nameof(Name), typeof(string), typeof(DetailedListItemControl));

        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(DetailedListItemControl));

        public DetailedListItemControl()
        {
            InitializeComponent();
            // Only LayoutRoot gets this context; the control's own BindingContext stays the
            // inherited one, so bindings set on it from outside still resolve there.
            LayoutRoot.BindingContext = this;
        }

        public IconType IconType
        {
            get => (IconType)GetValue(IconTypeProperty);
            set => SetValue(IconTypeProperty, value);
        }

        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        /// <summary>
        /// False for IconType.None, which is the default.
        /// </summary>
        public bool HasIcon => IconType != IconType.None;
    }
}
