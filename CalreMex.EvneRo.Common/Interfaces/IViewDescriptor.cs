/*
 * Describes a navigation target: the view type, its arguments, and whether to animate.
 */
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IViewDescriptor
    {
        Type ViewType { get; }

        ViewArgs ViewArgs { get; }

        bool IsNavigationAnimated { get; }
    }
}
