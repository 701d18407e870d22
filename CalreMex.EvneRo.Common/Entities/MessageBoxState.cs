/*
 * Collects per-message read flags, each one tagged with its folder type and message id.
 */
using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Entities
{
    public class MessageBoxState
    {
        public IList<MessageReadStatus> MessageReadStatuses { get; set; }
    }
}
