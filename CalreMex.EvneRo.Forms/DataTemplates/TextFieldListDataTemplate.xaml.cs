using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextFieldListDataTemplate : DataTemplate
    {
        public TextFieldListDataTemplate()
        {
            // Builds the ViewCell row of a text field (label, value and action icon).
            InitializeComponent();
        }
    }
}
