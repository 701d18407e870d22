/*
 * Copies the title and HTML string from the view arguments once, when the view initializes, and
 * sets Html through Set. The shared busy and navigation view models are handed out to the view as
 * given, and disposing this model disposes only the busy one.
 */
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// Shows an HTML field's content, titled with the field's label, as the arguments carry them.
    /// </summary>
    public class HtmlDocumentViewModel : ViewModel<HtmlDocumentViewArgs, ViewState>
    {
        private string html;

        public HtmlDocumentViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            BusyViewModel busyViewModel,
            NavigationViewModel navigationViewModel)
            : base(appLifetimeService, appStateService)
        {
            BusyViewModel = busyViewModel;
            NavigationViewModel = navigationViewModel;
        }

        public BusyViewModel BusyViewModel { get; }

        public NavigationViewModel NavigationViewModel { get; }

        public string Html
        {
            get => html;
            set => Set(nameof(Html), ref html, value);
        }

        protected override Task OnInitializeAsync()
        {
            Title = ViewArgs.Title;
            Html = ViewArgs.Html;

            // Nothing is awaited, so initialization finishes at once with an already completed
            // task.
            return Task.FromResult<object>(null);
        }

        protected override void OnDisposing()
        {
            BusyViewModel?.Dispose();
        }
    }
}
