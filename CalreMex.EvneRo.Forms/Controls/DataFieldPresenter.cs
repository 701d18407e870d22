/*
 * Shows one entry of a bound list through a data template and makes the whole presenter tappable.
 * Changes to Items, ItemIndex or ItemTemplate each rerun UpdateControls. UpdateControls picks the
 * entry at ItemIndex, builds a view only when that entry is a DataField or DataItem, binds the
 * view to the entry and chooses the vertical layout. One tap recognizer is created in the
 * constructor and shared. ItemSelectedCommand sets the recognizer's command, and UpdateControls
 * sets its parameter to the current entry.
 */
using System;
using System.Collections.Generic;
using CalreMex.EvneRo.Common.Entities;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Controls
{
    public class DataFieldPresenter : ContentPresenter
    {
        /// <summary>
        /// Created once and never replaced; its Command and CommandParameter are updated in place
        /// whenever the bound values change.
        /// </summary>
        private readonly TapGestureRecognizer gestureRecognizer;

        public DataFieldPresenter()
        {
            gestureRecognizer = new TapGestureRecognizer
            {
                Command = null,
                CommandParameter = null
            };

            GestureRecognizers.Add(gestureRecognizer);

            // With no Items bound yet, Item is null, so no view is built and only the layout and
            // tap parameter are set.
            UpdateControls();
        }

        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(
                "Items",
                typeof(IList<object>),
                typeof(DataFieldPresenter),
                defaultValue: default(IList<object>),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnItemsPropertyChanged);

        public static readonly BindableProperty ItemIndexProperty =
            BindableProperty.Create(
                "ItemIndex",
                typeof(int),
                typeof(DataFieldPresenter),
                defaultValue: default(int),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnItemIndexPropertyChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(
                "ItemTemplate",
                typeof(DataTemplate),
                typeof(DataFieldPresenter),
                defaultValue: default(DataTemplate),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnDataTemplatePropertyChanged);

        public static readonly BindableProperty ItemSelectedCommandProperty =
            BindableProperty.Create(
                "ItemSelectedCommand",
                typeof(System.Windows.Input.ICommand),
                typeof(DataFieldPresenter),
                propertyChanged: OnCommandPropertyChanged);

        public IList<object> Items
        {
            get => (IList<object>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public int ItemIndex
        {
            get => (int)GetValue(ItemIndexProperty);
            set => SetValue(ItemIndexProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public System.Windows.Input.ICommand ItemSelectedCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }

        /// <summary>
        /// Yields null when Items is missing or ItemIndex is past the end; for example, with Count
        /// 3 and ItemIndex 3, Count &gt; ItemIndex is false, so the result is null.
        /// </summary>
        private object Item => Items != null && Items.Count > ItemIndex ? Items[ItemIndex] : null;

        private static void OnItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DataFieldPresenter)?.UpdateControls();
        }

        private static void OnItemIndexPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DataFieldPresenter)?.UpdateControls();
        }

        private static void OnDataTemplatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DataFieldPresenter)?.UpdateControls();
        }

        /// <summary>
        /// A new command only retargets the tap recognizer; the displayed view is not rebuilt.
        /// </summary>
        private static void OnCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is DataFieldPresenter control)
            {
                control.gestureRecognizer.Command = newValue as System.Windows.Input.ICommand;
            }
        }

        /// <summary>
        /// A DataTemplateSelector is asked for a template that suits the current Item, while a
        /// plain template is used directly. Content that is not a View comes back as null.
        /// </summary>
        private View BuildTemplate()
        {
            if (ItemTemplate is DataTemplateSelector selector)
            {
                var selected = selector.SelectTemplate(Item, this);
                return selected?.CreateContent() as View;
            }

            return ItemTemplate?.CreateContent() as View;
        }

        private void UpdateControls()
        {
            View view = null;
            // Starts as the default LayoutOptions value, which is applied unless the entry is an
            // HTML document field.
            LayoutOptions vertical = new LayoutOptions();

            try
            {
                // Returning here still runs the finally block, so the old Content stays in place
                // while the layout and tap parameter are refreshed.
                if (!(Item is DataField) && !(Item is DataItem))
                {
                    return;
                }

                view = BuildTemplate();

                if (view == null)
                {
                    return;
                }

                // The template's bindings resolve against the selected entry, not against this
                // presenter's own binding context.
                view.BindingContext = Item;

                // Very Special Case: If we are dealing with an HTML (table) datafield, make it taller than normal
                if (Item is DataField df && df.FieldType == DataFieldType.HtmlDocument)
                {
                    vertical = LayoutOptions.FillAndExpand;
                }
            }
            finally
            {
                // Content is replaced only when a view was built; otherwise the previously shown
                // view remains.
                if (view != null)
                {
                    Content = view;
                }

                // The value is assigned only when it differs from the current one.
                if (!VerticalOptions.Equals(vertical))
                {
                    VerticalOptions = vertical;
                }

                // Runs on every path, so a tap always passes the entry currently at ItemIndex,
                // which may be null.
                gestureRecognizer.CommandParameter = Item;
            }
        }
    }
}
