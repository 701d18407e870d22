/*
 * Xamarin.Forms page whose XAML is compiled at build time, with the base view typed on
 * NotifyViewModel and NotifyViewArgs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotifyView : BaseView<NotifyViewModel, NotifyViewArgs>
    {
        public NotifyView()
        {
            // Builds the element tree from the XAML, so named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
