/*
 * Code-behind for a compiled XAML page tied to ExternalSignInViewModel through BaseView's type
 * arguments.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ExternalSignInView : BaseView<ViewModels.ExternalSignInViewModel, Common.ViewArgs> {
    public ExternalSignInView() {
      // Builds the XAML-declared elements, which stay null until this call runs.
      InitializeComponent();
    }
  }
}
