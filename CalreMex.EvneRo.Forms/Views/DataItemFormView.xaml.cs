/*
 * Xamarin.Forms page for a data item form, built on BaseView with DataItemFormViewModel and
 * DataItemViewArgs.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataItemFormView : BaseView<DataItemFormViewModel, DataItemViewArgs>
    {
        public DataItemFormView ()
        {
            // Creates the controls declared in the XAML, which is compiled at build time.
            InitializeComponent ();
        }
    }
}
