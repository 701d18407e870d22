/*
 * Data template whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalreMex.EvneRo.Forms.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HtmlFieldListDataTemplate : DataTemplate
    {
        public HtmlFieldListDataTemplate ( )
        {
            // Loads the XAML-defined content; it must run inside the constructor.
            InitializeComponent();
        }
    }
}
