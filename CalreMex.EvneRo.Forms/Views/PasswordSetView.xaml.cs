/*
 * XAML page code-behind, compiled at build time, typed to its view model and argument classes.
 */
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views
{
	using ViewModels;
	using Common;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PasswordSetView : BaseView<PasswordSetViewModel, PasswordSetViewArgs>
	{
		public PasswordSetView()
		{
			// Builds the controls declared in the page's XAML.
			InitializeComponent();
		}
	}
}
