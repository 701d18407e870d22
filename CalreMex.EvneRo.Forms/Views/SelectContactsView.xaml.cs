using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SelectContactsView : BaseView<SelectContactsViewModel, SelectContactsViewArgs>
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="SelectContactsView"/> class.
		/// </summary>
		public SelectContactsView ()
		{
			// Builds the controls and bindings declared in the compiled XAML; it must run before
			// any element is touched.
			InitializeComponent ();
		}
		#endregion
	}
}
