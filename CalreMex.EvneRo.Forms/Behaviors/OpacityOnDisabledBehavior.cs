/*
 * Sets the view's Opacity to 1 while it is enabled and to 0.4 while it is disabled. This happens
 * once on attach and again each time IsEnabled changes.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Behaviors
{
    /// <summary>
    /// Dims the view while it is disabled (e.g. the previous/next buttons at the ends of a list).
    /// </summary>
    public class OpacityOnDisabledBehavior : Behavior<VisualElement>
    {
        private const double DisabledOpacity = 0.4;

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanged += OnPropertyChanged;
            // Applied at once, so a view that is already disabled is dimmed without waiting for a
            // change.
            UpdateOpacity(bindable);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            bindable.PropertyChanged -= OnPropertyChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                UpdateOpacity((VisualElement)sender);
        }

        /// <summary>
        /// Overwrites Opacity on each IsEnabled change, so any Opacity set elsewhere is replaced.
        /// </summary>
        private static void UpdateOpacity(VisualElement view) => view.Opacity = view.IsEnabled ? 1 : DisabledOpacity;
    }
}
