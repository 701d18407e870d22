/*
 * Displays a header and a text value for a data field, plus an optional type icon on iOS and
 * Android. Header, Text and FieldType are bindable properties set by the consumer. NonEmptyText,
 * HasTypeIcon and TypeIconUrl are computed on each read and never stored. The change callbacks for
 * Text and FieldType raise PropertyChanged for these derived properties so that XAML bindings
 * inside the control refresh.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;

using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextFieldListItemControl : ContentView
    {
        public TextFieldListItemControl()
        {
            InitializeComponent();
            // Only the inner layout binds to the control itself. The control's own BindingContext
            // is left to be inherited, so outside bindings on Header, Text or FieldType still
            // resolve against the consumer's context.
            LayoutRoot.BindingContext = this;
        }

        #region Header Property

        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(
                "Header",
                typeof(String),
                typeof(TextFieldListItemControl)
                );

        public String Header
        {
            get { return (String)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        #endregion

        #region Text Property

        /// <summary>
        /// The property-changed callback is the only place that tells NonEmptyText bindings to
        /// re-read.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                "Text",
                typeof(String),
                typeof(TextFieldListItemControl),
                null,
                BindingMode.OneWay,
                null,
                OnTextPropertyChanged,
                null,
                null,
                null
                );

        public String Text
        {
            get { return (String)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #endregion

        #region FieldType Property

        /// <summary>
        /// Defaults to Text, so no icon appears until FieldType is set to Telephone, WebAddress or
        /// EmailAddress.
        /// </summary>
        public static readonly BindableProperty FieldTypeProperty =
            BindableProperty.Create(
                "FieldType",
                typeof(DataFieldType),
                typeof(TextFieldListItemControl),
                DataFieldType.Text,
                BindingMode.OneWay,
                null,
                OnFieldTypePropertyChanged,
                null,
                null,
                null
                );

        public DataFieldType FieldType
        {
            get { return (DataFieldType)GetValue(FieldTypeProperty); }
            set { SetValue(FieldTypeProperty, value); }
        }

        #endregion

        /// <summary>
        /// True only when both conditions hold: the platform is iOS or Android, and the type is one
        /// of the three icon types. For example, Telephone on any other platform gives false.
        /// </summary>
        public Boolean HasTypeIcon
        {
            get
            {
                String platform = Device.RuntimePlatform;
                if (platform == Device.iOS || platform == Device.Android)
                {
                    DataFieldType type = this.FieldType;
                    return (type == DataFieldType.Telephone || type == DataFieldType.WebAddress || type == DataFieldType.EmailAddress);
                }
                return false;
            }
        }

        /// <summary>
        /// iOS paths include an Images folder and Android uses the bare file name. Any other
        /// platform or field type returns null, which matches every case where HasTypeIcon is
        /// false.
        /// </summary>
        public String TypeIconUrl
        {
            get
            {
                String platform = Device.RuntimePlatform;
                if (platform == Device.iOS)
                {
                    switch (this.FieldType)
                    {
                        case DataFieldType.Telephone: { return "Images/IconPhone.png"; }
                        case DataFieldType.WebAddress: { return "Images/IconGlobe.png"; }
                        case DataFieldType.EmailAddress: { return "Images/IconMail.png"; }
                        default: { return null; }
                    }
                }
                if (platform == Device.Android)
                {
                    switch (this.FieldType)
                    {
                        case DataFieldType.Telephone: { return "IconPhone.png"; }
                        case DataFieldType.WebAddress: { return "IconGlobe.png"; }
                        case DataFieldType.EmailAddress: { return "IconMail.png"; }
                        default: { return null; }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Passes Text and the localized none label to ToNonEmpty.
        /// </summary>
        public String NonEmptyText
        {
            get { return this.Text.ToNonEmpty(LocalizedResources.View_NoneLabel); }
        }

        /// <summary>
        /// This notification is needed because NonEmptyText has no bindable property of its own.
        /// Without it, bound views would keep showing the old text.
        /// </summary>
        private static void OnTextPropertyChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            TextFieldListItemControl control = bindable as TextFieldListItemControl;
            if (control == null) { return; }

            control.OnPropertyChanged("NonEmptyText");
        }

        /// <summary>
        /// Both icon properties depend only on FieldType and the runtime platform. The platform
        /// does not change while running, so a FieldType change is the only trigger needed.
        /// </summary>
        private static void OnFieldTypePropertyChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            TextFieldListItemControl control = bindable as TextFieldListItemControl;
            if (control == null) { return; }

            control.OnPropertyChanged("HasTypeIcon");
            control.OnPropertyChanged("TypeIconUrl");
        }
    }
}
