/*
 * Data template whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.DataTemplates 
{
	[XamlCompilationAttribute (XamlCompilationOptions.Compile)]
	public partial class SelectContactDataTemplate : DataTemplate
	{
		public SelectContactDataTemplate ()
		{
			// Builds the template's content from that XAML.
			InitializeComponent ();
		}
	}
}
