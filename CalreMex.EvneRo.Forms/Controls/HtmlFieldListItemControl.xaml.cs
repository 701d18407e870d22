using System.Windows.Input;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HtmlFieldListItemControl : ContentView {
        
        /// <summary>
        /// LayoutRoot gets this control as its context, so the inner views bind to this control's
        /// properties while the control itself keeps its parent's context.
        /// </summary>
        public HtmlFieldListItemControl() {
            this.InitializeComponent();
            this.LayoutRoot.BindingContext = this;
        }
        
        /// <summary>The backing store for the Header property.</summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create("Header", typeof(string), typeof(HtmlFieldListItemControl), default(string));
        
        public string Header {
            get {
                return ((string)(base.GetValue(HeaderProperty)));
            }
            set {
                base.SetValue(HeaderProperty, value);
            }
        }
        
        /// <summary>The backing store for the Text property.</summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(HtmlFieldListItemControl), default(string), propertyChanged: HtmlFieldListItemControl.OnTextPropertyChanged);
        
        public string Text {
            get {
                return ((string)(base.GetValue(TextProperty)));
            }
            set {
                base.SetValue(TextProperty, value);
            }
        }
        
        /// <summary>The backing store for the Command property.</summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(HtmlFieldListItemControl), default(ICommand));
        
        /// <summary>
        /// Command and CommandParameter have no change callbacks, so nothing in this class reacts
        /// when they change.
        /// </summary>
        public ICommand Command {
            get {
                return ((ICommand)(base.GetValue(CommandProperty)));
            }
            set {
                base.SetValue(CommandProperty, value);
            }
        }
        
        /// <summary>The backing store for the CommandParameter property.</summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(HtmlFieldListItemControl), default(object));
        
        public object CommandParameter {
            get {
                return base.GetValue(CommandParameterProperty);
            }
            set {
                base.SetValue(CommandParameterProperty, value);
            }
        }
        
        /// <summary>
        /// NonEmptyText is computed from Text, so this notification is the only way bindings to it
        /// learn of a change. The name is a literal and must match the property.
        /// </summary>
        private static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            HtmlFieldListItemControl castBindable = bindable as HtmlFieldListItemControl;
            if (castBindable == null) {
                return;
            }
            castBindable.OnPropertyChanged("NonEmptyText");
        }
        
        /// <summary>
        /// Only changes to Text raise a notification for this property. Header, Command and
        /// CommandParameter do not affect it.
        /// </summary>
        public string NonEmptyText {
            get {
                return this.Text.ToNonEmpty(LocalizedResources.View_NoneLabel);
            }
        }
    }
}
