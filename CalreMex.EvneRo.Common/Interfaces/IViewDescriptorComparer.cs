using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// Tells whether two view descriptors show the same view with the same arguments.
    /// </summary>
    public interface IViewDescriptorComparer : IEqualityComparer<IViewDescriptor>
    {
    }
}
