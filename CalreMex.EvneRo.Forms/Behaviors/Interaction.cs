/*
 * Defines the attached Behaviors property. Setting it to a new collection detaches the previous
 * collection and attaches the new one to the view.
 */
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Behaviors
{
    /// <summary>
    /// Attaches a BehaviorCollection to a view from XAML or code.
    /// </summary>
    public static class Interaction
    {
        public static readonly BindableProperty BehaviorsProperty =
            BindableProperty.CreateAttached("Behaviors", typeof(BehaviorCollection), typeof(Interaction), null,
                propertyChanged: OnBehaviorsPropertyChanged);

        public static BehaviorCollection GetBehaviors(BindableObject view) => (BehaviorCollection)view.GetValue(BehaviorsProperty);

        public static void SetBehaviors(BindableObject view, BehaviorCollection value) => view.SetValue(BehaviorsProperty, value);

        /// <summary>
        /// A bindable that is not a VisualElement is passed as null, which leaves the new
        /// collection unattached to any view.
        /// </summary>
        private static void OnBehaviorsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (oldValue as BehaviorCollection)?.Detach();
            (newValue as BehaviorCollection)?.Attach(bindable as VisualElement);
        }
    }
}
