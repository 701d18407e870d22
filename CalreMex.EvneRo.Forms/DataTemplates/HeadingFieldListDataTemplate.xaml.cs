/*
 * Code-behind whose constructor builds the template from its XAML, which the attribute compiles at
 * build time.
 */
using Xamarin.Forms.Xaml;


namespace CalreMex.EvneRo.Forms.DataTemplates
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class HeadingFieldListDataTemplate
  {
    public HeadingFieldListDataTemplate()
    {
      InitializeComponent();
    }
  }
}
