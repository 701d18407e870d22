/*
 * A view that exposes a biometry type and a command, plus two computed flags that say whether the
 * type is Touch ID or Face ID. The constructor points the layout root's binding context at the
 * control, so the layout binds to these properties. Changing BiometryType raises change notices
 * for both flags.
 */
using System.Windows.Input;
using CalreMex.EvneRo.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BiometricAuthenticationControl : ContentView
    {
        /// <summary>
        /// Defaults to None, so neither sign-in button is visible until a supported type is
        /// set.
        /// </summary>
        public static readonly BindableProperty BiometryTypeProperty =
            BindableProperty.Create(nameof(BiometryType), typeof(BiometryAuthenticationType),
                typeof(BiometricAuthenticationControl), BiometryAuthenticationType.None, BindingMode.OneWay,
                propertyChanged: OnBiometryTypePropertyChanged);

        /// <summary>
        /// No default value is given, so Command reads null until a caller binds or sets it.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BiometricAuthenticationControl),
                defaultBindingMode: BindingMode.OneWay);

        public BiometricAuthenticationControl()
        {
            InitializeComponent();
            // Only the layout root gets this context, so the control's own BindingContext stays
            // free for outside bindings of Command and BiometryType.
            LayoutRoot.BindingContext = this;
        }

        public BiometryAuthenticationType BiometryType
        {
            get => (BiometryAuthenticationType)GetValue(BiometryTypeProperty);
            set => SetValue(BiometryTypeProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Both flags are recomputed on each read and have no storage, so the BiometryType change
        /// handler is their only source of change notices.
        /// </summary>
        public bool IsTouchIdBiometryType => BiometryType is BiometryAuthenticationType.TouchId;

        public bool IsFaceIdBiometryType => BiometryType is BiometryAuthenticationType.FaceId;

        private static void OnBiometryTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Returns quietly if the object is not this control type.
            if (!(bindable is BiometricAuthenticationControl biometricAuthenticationControl))
            {
                return;
            }

            // Both flags are raised together: going from TouchId to FaceId flips each one, and
            // going to None clears whichever was true.
            biometricAuthenticationControl.OnPropertyChanged(nameof(IsTouchIdBiometryType));
            biometricAuthenticationControl.OnPropertyChanged(nameof(IsFaceIdBiometryType));
        }
    }
}
