/*
 * Code-behind for a compiled XAML page, typed through BaseView by HtmlDocumentViewModel and
 * HtmlDocumentViewArgs.
 */
namespace CalreMex.EvneRo.Forms.Views {

    using Common;
    using Xamarin.Forms.Xaml;
    using ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HtmlDocumentView : BaseView<HtmlDocumentViewModel, HtmlDocumentViewArgs> {

        #region Constructors

        public HtmlDocumentView() {
            // Builds the controls declared in the markup.
            InitializeComponent();
        }

        #endregion
    }
}
