/*
 * Code-behind for a compiled XAML page, typed to HomeViewModel and Common.ViewArgs through
 * BaseView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalreMex.EvneRo.ViewModels;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : BaseView<HomeViewModel, Common.ViewArgs>
    {
        public HomeView()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
