using CalreMex.EvneRo.Common;

namespace CalreMex.EvneRo.Forms.Views
{
  using CalreMex.EvneRo.ViewModels;

  using Xamarin.Forms.Xaml;

  /// <summary>
  /// Provides a UI for the application.
  /// </summary>
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class MdmConnectView : BaseView<MdmConnectViewModel, ViewArgs>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MdmConnectView"/> class.
    /// </summary>
    public MdmConnectView()
    {
      // Builds the compiled XAML controls and their bindings to Status, Url, BusyViewModel.IsBusy
      // and TryAgainCommand.
      this.InitializeComponent();
    }
  }
}
