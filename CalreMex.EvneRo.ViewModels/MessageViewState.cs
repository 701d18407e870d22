/*
 * Saved state for MessageViewModel: the id of the shown message.
 */
using CalreMex.EvneRo.Common;

namespace CalreMex.EvneRo.ViewModels
{
    public class MessageViewState : ViewState
    {
        public int MessageId { get; set; }
    }
}
