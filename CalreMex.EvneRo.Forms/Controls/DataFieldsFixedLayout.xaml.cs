/*
 * A Xamarin.Forms control that exposes an item source, item template and selection command as
 * bindable properties, and derives two flags telling whether the source holds more than one or
 * more than two items. The markup's root takes the control itself as its binding context, so the
 * XAML can bind to these properties. Assigning ItemsSource raises change notifications for both
 * flags, which are recounted on each read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls
{
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataFieldsFixedLayout
    {
        public DataFieldsFixedLayout()
        {
            InitializeComponent();
            // Only LayoutRoot gets this context, so the control's own BindingContext is left to
            // inherit from its parent.
            LayoutRoot.BindingContext = this;
        }

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            "ItemsSource", typeof(IEnumerable), typeof(DataFieldsFixedLayout), null,
            propertyChanged: OnItemsPropertyChanged);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            "ItemTemplate", typeof(DataTemplate), typeof(DataFieldsFixedLayout));

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(
            "ItemSelectedCommand", typeof(ICommand), typeof(DataFieldsFixedLayout));

        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }

        /// <summary>
        /// Example: three items give a count of 3, so both flags are true; two items make only this
        /// one true.
        /// </summary>
        public bool HasMoreThanOneItem => ItemsCount > 1;

        public bool HasMoreThanTwoItems => ItemsCount > 2;

        private int ItemsCount
        {
            get
            {
                // A null source, or one that is not an IEnumerable<object> such as a List<int>,
                // yields -1, so both flags read false.
                if (!(ItemsSource is IEnumerable<object> enumerable))
                    return -1;

                return enumerable.Count();
            }
        }

        private static void OnItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is DataFieldsFixedLayout dataFieldsLayout))
                return;

            // This runs only when the ItemsSource value itself is replaced, so adding items to the
            // same collection raises no notification here.
            dataFieldsLayout.OnPropertyChanged(nameof(HasMoreThanOneItem));
            dataFieldsLayout.OnPropertyChanged(nameof(HasMoreThanTwoItems));
        }
    }
}
