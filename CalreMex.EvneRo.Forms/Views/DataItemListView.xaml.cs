/*
 * Code-behind for a Xamarin.Forms page bound through BaseView to DataItemListViewModel and
 * DataItemViewArgs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;
namespace CalreMex.EvneRo.Forms.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DataItemListView : BaseView<DataItemListViewModel, DataItemViewArgs>
	{
		public DataItemListView()
		{
			// Builds the XAML-declared controls; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
