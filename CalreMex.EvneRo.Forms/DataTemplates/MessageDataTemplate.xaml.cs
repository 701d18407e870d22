/*
 * A data template whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageDataTemplate : DataTemplate
    {
        public MessageDataTemplate()
        {
            // Loads the template content declared in the XAML.
            InitializeComponent();
        }
    }
}
