/*
 * Code-behind for a compiled-XAML Xamarin.Forms page that derives from BaseView, typed with
 * AppLockoutViewModel and ViewArgs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.ViewModels;


namespace CalreMex.EvneRo.Forms.Views
{
    /// <summary>
    /// AppLockoutView
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppLockoutView : BaseView<AppLockoutViewModel, ViewArgs>
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AppLockoutView()
        {
            // Builds the XAML-declared controls, so any named element stays null until this runs.
            InitializeComponent();
        }

        #endregion

    } // AppLockoutView

} // CalreMex.EvneRo.Forms.Views
