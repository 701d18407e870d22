/*
 * Code-behind for a build-time-compiled XAML view, typed through BaseView to AboutViewModel and
 * ViewArgs.
 */
using Xamarin.Forms.Xaml;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutView : BaseView<AboutViewModel, ViewArgs>
    {
        public AboutView()
        {
            // Loads the XAML layout; named elements are usable only after this call.
            InitializeComponent();
        }
    }
}
