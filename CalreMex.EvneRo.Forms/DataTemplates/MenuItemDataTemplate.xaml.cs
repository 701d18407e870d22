/*
 * Code-behind for a data template defined in XAML, whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemDataTemplate : DataTemplate
    {
        public MenuItemDataTemplate()
        {
            // Applies the XAML markup to this instance, which sets up the template's content.
            InitializeComponent();
        }
    }
}
