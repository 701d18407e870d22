/*
 * Compiled XAML page whose BaseView type arguments pair it with AppResetViewModel and plain
 * ViewArgs.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppResetView : BaseView<AppResetViewModel, ViewArgs>
    {
        /// <summary>
        /// Loads the controls declared in the matching XAML.
        /// </summary>
        public AppResetView() => InitializeComponent();
    }
}
