/*
 * Manages a stack of views identified by IViewDescriptor. It can navigate forward, redirect,
 * navigate after clearing the stack, check whether a view is in the stack, go back to a
 * descriptor, by a count or by one step, and remove a back entry. Events report navigation, view
 * removal and back-button presses.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface INavigationService
    {
        event EventHandler<NavigationServiceNavigatedEventArgs> Navigated;
        event EventHandler<NavigationServiceViewRemovedEventArgs> ViewRemoved;
        event EventHandler<NavigationServiceBackButtonPressedEventArgs> BackButtonPressed;

        bool CanGoBack { get; }
        IList<IViewDescriptor> BackEntries { get; }

        Task<bool> NavigateAsync(IViewDescriptor viewDescriptor);
        Task<bool> RedirectAsync(IViewDescriptor viewDescriptor);
        Task<bool> NavigateAndClearAsync(IViewDescriptor viewDescriptor);

        bool HasViewInStack(IViewDescriptor viewDescriptor);

        Task<bool> GoBackAsync(IViewDescriptor viewDescriptor, bool isAnimated);
        Task<bool> GoBackAsync(int times, bool isAnimated);
        Task GoBackAsync(bool isAnimated);

        void RemoveBackEntry();
    }
}
