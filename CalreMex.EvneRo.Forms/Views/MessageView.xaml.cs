/*
 * Defines a Xamarin.Forms page with a compiled XAML layout, typed to MessageViewModel and
 * MessageViewArgs through BaseView.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessageView : BaseView<MessageViewModel, MessageViewArgs>
	{
		public MessageView()
		{
			// Builds the controls declared in the XAML; they are null until this call.
			InitializeComponent();
		}
	}
}
