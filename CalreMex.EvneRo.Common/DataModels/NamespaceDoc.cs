using System.Runtime.CompilerServices;

namespace CalreMex.EvneRo.Common.DataModels
{
    /// <summary>
    /// Documents the namespace (the NamespaceDoc convention of documentation tools): the data of
    /// the JSON API. The reply shapes (DataItem, DataItemRef, DataField, AuthSession) are declared in
    /// <see cref="Entities"/>, where the service interfaces name them; the JSON sample replies
    /// import this namespace.
    /// </summary>
    [CompilerGenerated]
    internal static class NamespaceDoc
    {
    }
}
