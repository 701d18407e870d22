/*
 * Provides a Xamarin.Forms toggle view with bindable Header, two-way IsToggled and Command
 * properties, and two read-only values derived from them: StatusText and IsCommandEnabled. Each
 * change of IsToggled raises notifications for both derived values and then runs Command with the
 * new toggle state if CanExecute allows it. Setting Command moves the CanExecuteChanged
 * subscription from the old command to the new one, so IsCommandEnabled stays current.
 */
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls
{
    using System;
    using System.Windows.Input;
    using Xamarin.Forms;
    using Localization;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchControl : ContentView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(string), typeof(SwitchControl), null, BindingMode.OneWay);

        /// <summary>
        /// Two-way, so a toggle made in the inner view flows back to the outer binding source.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(SwitchControl), false, BindingMode.TwoWay, propertyChanged: OnIsToggledPropertyChanged);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SwitchControl), null, BindingMode.OneWay, propertyChanged: OnCommandPropertyChanged);

        public SwitchControl()
        {
            InitializeComponent();

            // Only the inner layout binds to this control, so bindings the page sets on the
            // control itself still use the page's context.
            LayoutRoot.BindingContext = this;
        }

        public string Header
        {
            get { return (string) this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }

        public bool IsToggled
        {
            get { return (bool) this.GetValue(IsToggledProperty); }
            set { this.SetValue(IsToggledProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand) this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        public string StatusText
        {
            get { return IsToggled ? LocalizedResources.SwitchControl_OnLabel : LocalizedResources.SwitchControl_OffLabel; }
        }

        public bool IsCommandEnabled
        {
            // False with no command; the toggle state is passed to CanExecute, matching the
            // parameter Execute gets.
            get { return Command != null && Command.CanExecute(IsToggled); }
        }

        private static void OnIsToggledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SwitchControl;
            // StatusText and IsCommandEnabled are computed, so their changes must be raised by hand.
            control?.OnPropertyChanged("StatusText");
            control?.OnPropertyChanged("IsCommandEnabled");

            // Runs on every IsToggled change, including ones set through a binding; switching on
            // calls Execute(true) only if CanExecute(true) is true.
            if (control?.Command != null && control.Command.CanExecute(control.IsToggled))
            {
                control.Command.Execute(control.IsToggled);
            }
        }

        private static void OnCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as SwitchControl;

            if (control == null)
            {
                return;
            }

            var oldCommand = oldValue as ICommand;
            var newCommand = newValue as ICommand;

            if (oldCommand != null)
            {
                // Detaching stops a replaced command from raising notifications on this control or
                // keeping it referenced.
                oldCommand.CanExecuteChanged -= control.OnCommandCanExecuteChanged;
            }

            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += control.OnCommandCanExecuteChanged;
            }

            if (oldCommand != newCommand)
            {
                control.OnPropertyChanged("IsCommandEnabled");
            }
        }

        private void OnCommandCanExecuteChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("IsCommandEnabled");
        }
    }
}
