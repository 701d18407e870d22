/*
 * Compiled XAML page whose BaseView type arguments pair it with DataFieldViewModel and its own
 * DataFieldViewArgs.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataFieldView : BaseView<DataFieldViewModel, DataFieldViewArgs>
    {
        /// <summary>
        /// Loads the controls declared in the matching XAML.
        /// </summary>
        public DataFieldView() => InitializeComponent();
    }
}
