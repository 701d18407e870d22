/*
 * Immutable description of a navigation target: the view type, its arguments and whether the
 * transition is animated.
 */
namespace CalreMex.EvneRo.Forms.Services
{
    using System;
    using CalreMex.EvneRo.Common;
    using CalreMex.EvneRo.Common.Interfaces;

    public class ViewDescriptor : IViewDescriptor
    {
        /// <summary>
        /// With one argument this overload wins and supplies empty ViewArgs, so ViewArgs is null
        /// only when null is passed explicitly.
        /// </summary>
        public ViewDescriptor(Type viewType)
            : this(viewType, new ViewArgs())
        {
        }

        public ViewDescriptor(Type viewType, ViewArgs viewArgs = null, bool isNavigationAnimated = true)
        {
            this.ViewType = viewType;
            this.ViewArgs = viewArgs;
            this.IsNavigationAnimated = isNavigationAnimated;
        }

        public Type ViewType { get; }

        public ViewArgs ViewArgs { get; }

        public bool IsNavigationAnimated { get; }
    }
}
