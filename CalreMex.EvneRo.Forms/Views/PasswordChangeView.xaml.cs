/*
 * Compiled-XAML Xamarin.Forms page typed through BaseView to PasswordChangeViewModel and ViewArgs,
 * adding no code-behind logic.
 */
using CalreMex.EvneRo.ViewModels;
using CalreMex.EvneRo.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)] public partial class PasswordChangeView : BaseView<PasswordChangeViewModel, ViewArgs>
    {
        public PasswordChangeView()
        {
            // Builds the page from its compiled XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
