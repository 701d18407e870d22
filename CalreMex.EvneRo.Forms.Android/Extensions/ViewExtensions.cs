using System.Collections.Generic;
using Android.Views;

namespace CalreMex.EvneRo.Forms.Android.Extensions
{
    /// <summary>
    /// Extension class of <see cref="View"/>.
    /// </summary>
    public static class ViewExtensions
    {
        /// <summary>
        /// Get all children, i.e. children from the current view as well as the view's children.
        /// </summary>
        /// <param name="view"> The view. </param>
        /// <returns> The collection of all child views. </returns>
        public static IList<View> GetAllChildren(this View view)
        {
            // A view that is not a group returns a list holding only itself.
            if (view is not ViewGroup)
            {
                return new List<View> { view };
            }

            var allChildren = new List<View>();
            var viewGroup = (ViewGroup)view;
            // Children are visited in index order, recursing into each one.
            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                var child = viewGroup.GetChildAt(i);

                // A child that is not a group is its own whole list; a group is put before its descendants.
                var children = child is ViewGroup ? new List<View> { child } : new List<View>();
                children.AddRange(child.GetAllChildren());

                allChildren.AddRange(children);
            }

            return allChildren;
        }

        /// <summary>
        /// Get the parent view of a specific type.
        /// </summary>
        /// <param name="view"> The view. </param>
        /// <typeparam name="T">The type the parent should be. </typeparam>
        /// <returns> The first parent of the give type. </returns>
        public static View GetParent<T>(this View view)
        {
            // The walk goes upward until a parent of type T is found. If a parent is not a View,
            // null is returned.
            if (view.Parent is not View parent)
            {
                return null;
            }

            return parent is T ? parent : GetParent<T>(parent);
        }
    }
}
