/*
 * Displays a single data field. On initialization it copies the label from the view arguments into
 * Title and the field value into Value, passing each through ToNonEmpty with the localized none
 * label.
 */
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class DataFieldViewModel : ViewModel<DataFieldViewArgs, ViewState>
    {
        string value;

        public DataFieldViewModel(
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

        public string Value
        {
            get => value;
            set => Set(ref this.value, value);
        }
        
        protected override Task OnInitializeAsync()
        {
            // When ViewArgs is null, the null-conditional operator also skips the ToNonEmpty call,
            // so Title and Value both become null rather than the none label.
            Title = ViewArgs?.Label.ToNonEmpty(LocalizedResources.View_NoneLabel);
            Value = ViewArgs?.Value.ToNonEmpty(LocalizedResources.View_NoneLabel);

            // Nothing is awaited here, so an already completed task is returned.
            return Task.FromResult(default(object));
        }

        protected override void OnDisposing()
        {
            BusyViewModel?.Dispose();
        }

    }
}
