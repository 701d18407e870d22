/*
 * Compares view descriptors by view type and, through the injected args comparer, by view
 * arguments, with a hash built from the same two parts so equal descriptors hash alike.
 */
using CalreMex.EvneRo.Common.Interfaces;

using System;

namespace CalreMex.EvneRo.Services.Comparers
{
    public class ViewDescriptorComparer : IViewDescriptorComparer
    {
        private readonly IViewArgsComparer viewArgsComparer;

        public ViewDescriptorComparer(IViewArgsComparer viewArgsComparer)
        {
            this.viewArgsComparer = viewArgsComparer;
        }

        public bool Equals(IViewDescriptor x, IViewDescriptor y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.ViewType == y.ViewType &&
                   viewArgsComparer.Equals(x.ViewArgs, y.ViewArgs);
        }

        public int GetHashCode(IViewDescriptor obj)
        {
            if (obj == null)
            {
                return 0;
            }

            var result = 17;
            // Uses the usual 17/23 combining; in an unchecked context, int overflow wraps instead
            // of throwing. The hash agrees with Equals only as long as viewArgsComparer's hash
            // agrees with its own equality.
            result = (result * 23) + obj.ViewType.GetHashCode();
            result = (result * 23) + viewArgsComparer.GetHashCode(obj.ViewArgs);

            return result;
        }
    }
}
