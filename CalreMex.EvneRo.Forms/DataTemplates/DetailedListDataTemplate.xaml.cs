/*
 * Code-behind whose constructor loads this template's XAML markup, compiled at build time by the
 * attribute.
 */
using Xamarin.Forms.Xaml;


namespace CalreMex.EvneRo.Forms.DataTemplates
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DetailedListDataTemplate
  {
    public DetailedListDataTemplate()
    {
      InitializeComponent();
    }
  }
}
