using System.Runtime.CompilerServices;

namespace CalreMex.EvneRo.Common.Exceptions
{
    /// <summary>
    /// Documents the namespace (the NamespaceDoc convention of documentation tools): exceptions
    /// shared between the parts. The services' own failures (data load, save and submit, document
    /// open) are internal to the services part, so nothing shared is declared here yet.
    /// </summary>
    [CompilerGenerated]
    internal static class NamespaceDoc
    {
    }
}
