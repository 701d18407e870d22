/*
 * A non-generic SiblingNavigationViewModel for Message with no added members.
 */
using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.ViewModels
{
    public class MessageSiblingNavigationViewModel : SiblingNavigationViewModel<Message>
    {
    }
}
