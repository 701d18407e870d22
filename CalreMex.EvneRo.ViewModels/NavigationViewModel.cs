/*
 * Exposes back navigation from INavigationService for binding: GoBackCommand goes back one page
 * with animation. The overloads pass the animation flag, and optionally a step count, straight
 * through.
 */
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.ViewModels
{
    public class NavigationViewModel
    {
        private readonly INavigationService navigationService;

        public NavigationViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
            GoBackCommand = new Command(async () => await GoBackAsync(true));
        }

        public Command GoBackCommand { get; }

        public async Task GoBackAsync(bool isAnimated)
        {
            await navigationService.GoBackAsync(isAnimated);
        }

        public async Task GoBackAsync(bool isAnimated, int times)
        {
            // The service takes the count before the animation flag, the reverse of this method's
            // parameter order.
            await navigationService.GoBackAsync(times, isAnimated);
        }
    }
}
