/*
 * Keeps a list of behaviors in step with one attached view. Attach stores the view, subscribes to
 * its BindingContextChanged, and adds every behavior to the view's Behaviors after copying the
 * view's BindingContext into it. While a view is attached, later inserts and removals are mirrored
 * onto it. Detach unhooks the view and takes the behaviors back off it.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Behaviors
{
    /// <summary>
    /// Behaviors added to the view it is attached to; each gets the view's BindingContext so their
    /// bindings resolve against the page's view model.
    /// </summary>
    public class BehaviorCollection : ObservableCollection<Behavior>
    {
        /// <summary>
        /// Null while detached; InsertItem and RemoveItem touch a view only when this is set.
        /// </summary>
        private VisualElement associatedObject;

        internal void Attach(VisualElement view)
        {
            associatedObject = view;
            if (view == null)
                return;

            view.BindingContextChanged += OnBindingContextChanged;
            foreach (var behavior in this)
                AttachBehavior(behavior);
        }

        internal void Detach()
        {
            if (associatedObject == null)
                return;

            associatedObject.BindingContextChanged -= OnBindingContextChanged;
            foreach (var behavior in this)
                associatedObject.Behaviors.Remove(behavior);
            // Cleared only after the loop, because the loop still needs the view to remove the
            // behaviors from it.
            associatedObject = null;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            if (associatedObject != null)
                AttachBehavior(item);
        }

        protected override void RemoveItem(int index)
        {
            // Runs before base.RemoveItem, while this[index] still names the behavior being
            // removed.
            associatedObject?.Behaviors.Remove(this[index]);
            base.RemoveItem(index);
        }

        private void AttachBehavior(Behavior behavior)
        {
            // The context is copied before Add, so the behavior's bindings resolve as soon as it
            // is attached.
            behavior.BindingContext = associatedObject.BindingContext;
            associatedObject.Behaviors.Add(behavior);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            foreach (var behavior in this)
                behavior.BindingContext = associatedObject.BindingContext;
        }
    }
}
