/*
 * Popup menu variants for text, telephone, web address and email fields.
 */
namespace CalreMex.EvneRo.Common
{
    public enum PopupMenuType
    {
        TextAction,
        TelephoneAction,
        WebAddressAction,
        EmailAction
    }
}
