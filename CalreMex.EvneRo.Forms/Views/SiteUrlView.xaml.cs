/*
 * Code-behind for a compiled XAML page whose base class pairs it with SiteUrlViewModel and
 * ViewArgs.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms.Xaml;
using CalreMex.EvneRo.Forms.Extensions;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiteUrlView : BaseView<SiteUrlViewModel, ViewArgs>
    {
        public SiteUrlView()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
