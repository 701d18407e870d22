/*
 * Pairs the support screen's XAML with SupportViewModel and plain ViewArgs through the generic
 * BaseView.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportView : BaseView<SupportViewModel, ViewArgs>
    {
        public SupportView()
        {
            InitializeComponent();
        }
    }
}
