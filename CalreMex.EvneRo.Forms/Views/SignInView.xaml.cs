/*
 * Xamarin.Forms sign-in page typed by SignInViewModel and ViewArgs, with its XAML compiled at
 * build time.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInView : BaseView<SignInViewModel, ViewArgs>
    {
        public SignInView()
        {
            // Builds the page's XAML elements, which are not usable until this call has run.
            InitializeComponent();
        }
    }
}
