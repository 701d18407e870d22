namespace CalreMex.EvneRo.Forms.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using CalreMex.EvneRo.Common;
    using CalreMex.EvneRo.Common.Interfaces;
    using Xamarin.Forms;

    /// <summary>
    /// Shows the views in one NavigationPage, the application's MainPage. Each page is built from
    /// its descriptor's ViewType and gets the descriptor's ViewArgs; a page taken off the stack has
    /// its view model disposed.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private readonly IPlatformNavigationService platformNavigationService;
        private readonly IViewDescriptorComparer viewDescriptorComparer;
        private readonly Dictionary<Page, IViewDescriptor> viewDescriptors = new Dictionary<Page, IViewDescriptor>();
        private Application application;

        public NavigationService(IPlatformNavigationService platformNavigationService, IViewDescriptorComparer viewDescriptorComparer)
        {
            this.platformNavigationService = platformNavigationService;
            this.viewDescriptorComparer = viewDescriptorComparer;
        }

        public event EventHandler<NavigationServiceNavigatedEventArgs> Navigated;
        public event EventHandler<NavigationServiceViewRemovedEventArgs> ViewRemoved;
        public event EventHandler<NavigationServiceBackButtonPressedEventArgs> BackButtonPressed;

        public bool CanGoBack => Stack.Count > 1;

        /// <summary>
        /// The views in the stack from the bottom; the last one is the view shown.
        /// </summary>
        public IList<IViewDescriptor> BackEntries => Stack.Select(page => viewDescriptors[page]).ToList();

        private NavigationPage NavigationPage => application?.MainPage as NavigationPage;

        private IReadOnlyList<Page> Stack => NavigationPage?.Navigation.NavigationStack ?? new Page[0];

        public void Initialize(Application application)
        {
            this.application = application;
            platformNavigationService.BackButtonPressed += OnPlatformNavigationServiceBackButtonPressed;
        }

        public async Task<bool> NavigateAsync(IViewDescriptor viewDescriptor)
        {
            if (NavigationPage == null)
            {
                return await NavigateAndClearAsync(viewDescriptor);
            }

            await NavigationPage.PushAsync(CreatePage(viewDescriptor), viewDescriptor.IsNavigationAnimated);
            OnNavigated(viewDescriptor);
            return true;
        }

        /// <summary>
        /// The new view takes the place of the current one, which cannot be gone back to.
        /// </summary>
        public async Task<bool> RedirectAsync(IViewDescriptor viewDescriptor)
        {
            if (!CanGoBack)
            {
                return await NavigateAndClearAsync(viewDescriptor);
            }

            var currentPage = Stack.Last();
            await NavigationPage.PushAsync(CreatePage(viewDescriptor), viewDescriptor.IsNavigationAnimated);
            RemovePage(currentPage);
            OnNavigated(viewDescriptor);
            return true;
        }

        public Task<bool> NavigateAndClearAsync(IViewDescriptor viewDescriptor)
        {
            var oldPages = Stack.ToList();
            application.MainPage = new NavigationPage(CreatePage(viewDescriptor));
            oldPages.ForEach(ReleasePage);
            OnNavigated(viewDescriptor);
            return Task.FromResult(true);
        }

        public bool HasViewInStack(IViewDescriptor viewDescriptor) => BackEntries.Any(entry => viewDescriptorComparer.Equals(entry, viewDescriptor));

        /// <summary>
        /// Goes back to the nearest view below the current one that matches; false when none does.
        /// </summary>
        public async Task<bool> GoBackAsync(IViewDescriptor viewDescriptor, bool isAnimated)
        {
            var entries = BackEntries;
            for (var index = entries.Count - 2; index >= 0; index--)
            {
                if (viewDescriptorComparer.Equals(entries[index], viewDescriptor))
                {
                    return await GoBackAsync(entries.Count - 1 - index, isAnimated);
                }
            }

            return false;
        }

        /// <summary>
        /// False, and nothing changes, unless the stack holds more than that many views.
        /// </summary>
        public async Task<bool> GoBackAsync(int times, bool isAnimated)
        {
            var pages = Stack.ToList();
            if (times < 1 || times >= pages.Count)
            {
                return false;
            }

            // The views in between are dropped first, so one pop shows the target.
            for (var index = pages.Count - times; index < pages.Count - 1; index++)
            {
                RemovePage(pages[index]);
            }

            await NavigationPage.PopAsync(isAnimated);
            ReleasePage(pages.Last());
            OnNavigated(viewDescriptors[pages[pages.Count - 1 - times]]);
            return true;
        }

        public Task GoBackAsync(bool isAnimated) => GoBackAsync(1, isAnimated);

        public void RemoveBackEntry()
        {
            if (CanGoBack)
            {
                RemovePage(Stack[Stack.Count - 2]);
            }
        }

        private Page CreatePage(IViewDescriptor viewDescriptor)
        {
            var page = (Page)Activator.CreateInstance(viewDescriptor.ViewType);
            // BaseView initializes its view model with these arguments when the page appears.
            if (page is IArgumentsView argumentsView)
            {
                argumentsView.ViewArgs = viewDescriptor.ViewArgs;
            }

            viewDescriptors[page] = viewDescriptor;
            return page;
        }

        private void RemovePage(Page page)
        {
            NavigationPage.Navigation.RemovePage(page);
            ReleasePage(page);
        }

        private void ReleasePage(Page page)
        {
            if (viewDescriptors.TryGetValue(page, out var viewDescriptor))
            {
                viewDescriptors.Remove(page);
                ViewRemoved?.Invoke(this, new NavigationServiceViewRemovedEventArgs(viewDescriptor));
            }

            (page.BindingContext as IDisposable)?.Dispose();
        }

        private void OnNavigated(IViewDescriptor viewDescriptor) => Navigated?.Invoke(this, new NavigationServiceNavigatedEventArgs(viewDescriptor));

        /// <summary>
        /// Listeners of BackButtonPressed go first; if none handles the press, it goes back one view
        /// when there is one. Handled is set before the first await, so the platform reads it.
        /// </summary>
        private async void OnPlatformNavigationServiceBackButtonPressed(object sender, NavigationServiceBackButtonPressedEventArgs e)
        {
            BackButtonPressed?.Invoke(this, e);
            if (e.Handled || !CanGoBack)
            {
                return;
            }

            e.Handled = true;
            await GoBackAsync(true);
        }
    }
}
