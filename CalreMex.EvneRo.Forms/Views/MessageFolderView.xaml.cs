/*
 * Declares a XAML-compiled Xamarin.Forms view whose base class is typed by MessageFolderViewModel
 * and MessageFolderViewArgs.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Forms.DataTemplates;
using CalreMex.EvneRo.Forms.Extensions;
using CalreMex.EvneRo.ViewModels;
using Xamarin.Forms.Xaml;
using System.Diagnostics.CodeAnalysis;

namespace CalreMex.EvneRo.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageFolderView : BaseView<MessageFolderViewModel, MessageFolderViewArgs>
    {
        public MessageFolderView()
        {
            // Builds the elements declared in the paired XAML, so named elements are null until
            // this call runs.
            InitializeComponent();
        }
    }
}
