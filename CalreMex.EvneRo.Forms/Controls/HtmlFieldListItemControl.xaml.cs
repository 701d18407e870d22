namespace CalreMex.EvneRo.Forms.Controls {
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HtmlFieldListItemControl : global::Xamarin.Forms.ContentView {
        
        public HtmlFieldListItemControl() {
            this.InitializeComponent();
            this.LayoutRoot.BindingContext = this;
        }
        
        /// <summary>The backing store for the Header property.</summary>
        public static readonly global::Xamarin.Forms.BindableProperty HeaderProperty = global::Xamarin.Forms.BindableProperty.Create("Header", typeof(string), typeof(global::CalreMex.EvneRo.Forms.Controls.HtmlFieldListItemControl), default(string));
        
        public string Header {
            get {
                return ((string)(base.GetValue(HeaderProperty)));
            }
            set {
                base.SetValue(HeaderProperty, value);
            }
        }
        
        /// <summary>The backing store for the Text property.</summary>
        public static readonly global::Xamarin.Forms.BindableProperty TextProperty = global::Xamarin.Forms.BindableProperty.Create("Text", typeof(string), typeof(global::CalreMex.EvneRo.Forms.Controls.HtmlFieldListItemControl), default(string), propertyChanged: HtmlFieldListItemControl.OnTextPropertyChanged);
        
        public string Text {
            get {
                return ((string)(base.GetValue(TextProperty)));
            }
            set {
                base.SetValue(TextProperty, value);
            }
        }
        
        /// <summary>The backing store for the Command property.</summary>
        public static readonly global::Xamarin.Forms.BindableProperty CommandProperty = global::Xamarin.Forms.BindableProperty.Create("Command", typeof(global::System.Windows.Input.ICommand), typeof(global::CalreMex.EvneRo.Forms.Controls.HtmlFieldListItemControl), default(global::System.Windows.Input.ICommand));
        
        public global::System.Windows.Input.ICommand Command {
            get {
                return ((global::System.Windows.Input.ICommand)(base.GetValue(CommandProperty)));
            }
            set {
                base.SetValue(CommandProperty, value);
            }
        }
        
        /// <summary>The backing store for the CommandParameter property.</summary>
        public static readonly global::Xamarin.Forms.BindableProperty CommandParameterProperty = global::Xamarin.Forms.BindableProperty.Create("CommandParameter", typeof(object), typeof(global::CalreMex.EvneRo.Forms.Controls.HtmlFieldListItemControl), default(object));
        
        public object CommandParameter {
            get {
                return ((object)(base.GetValue(CommandParameterProperty)));
            }
            set {
                base.SetValue(CommandParameterProperty, value);
            }
        }
        
        private static void OnTextPropertyChanged(global::Xamarin.Forms.BindableObject bindable, object oldValue, object newValue) {
            HtmlFieldListItemControl castBindable = bindable as global::CalreMex.EvneRo.Forms.Controls.HtmlFieldListItemControl;
            if (castBindable == null) {
                return;
            }
            castBindable.OnPropertyChanged("NonEmptyText");
        }
        
        public string NonEmptyText {
            get {
                return CalreMex.EvneRo.Common.Extensions.StringExtensions.ToNonEmpty(this.Text, CalreMex.EvneRo.Localization.LocalizedResources.View_NoneLabel);
            }
        }
    }
}
