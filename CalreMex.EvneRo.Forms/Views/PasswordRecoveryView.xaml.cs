/*
 * XAML-compiled page code-behind, giving BaseView the PasswordRecoveryViewModel and ViewArgs
 * types.
 */
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordRecoveryView : BaseView<CalreMex.EvneRo.ViewModels.PasswordRecoveryViewModel, CalreMex.EvneRo.Common.ViewArgs> {
        public PasswordRecoveryView() {
            // Builds the XAML-declared elements, which must exist before anything accesses them.
            this.InitializeComponent();
        }
    }
}
