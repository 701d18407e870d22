using System.Runtime.CompilerServices;

namespace CalreMex.EvneRo.Common.Constants
{
    /// <summary>
    /// Documents the namespace (the NamespaceDoc convention of documentation tools): constants
    /// shared between the parts. Each part keeps its own constants, so nothing is declared here yet.
    /// </summary>
    [CompilerGenerated]
    internal static class NamespaceDoc
    {
    }
}
