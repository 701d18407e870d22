/*
 * Code-behind for a XAML-defined control whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NavigationMenuPanelControl
	{
		public NavigationMenuPanelControl()
		{
			// Builds the views declared in XAML; named elements are null before this call.
			InitializeComponent();
		}
	}
}
