using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// Tells whether two sets of view arguments hold the same values.
    /// </summary>
    public interface IViewArgsComparer : IEqualityComparer<ViewArgs>
    {
    }
}
