using System.Runtime.CompilerServices;

namespace CalreMex.EvneRo.Common.Services
{
    /// <summary>
    /// Documents the namespace (the NamespaceDoc convention of documentation tools): shared
    /// service code. The service contracts are in <see cref="Interfaces"/> and their
    /// implementations in the services part, so nothing is declared here yet.
    /// </summary>
    [CompilerGenerated]
    internal static class NamespaceDoc
    {
    }
}
