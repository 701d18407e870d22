/*
 * Actions offered in a popup menu; None is the default value 0.
 */
namespace CalreMex.EvneRo.Common
{
    public enum PopupMenuAction
    {
        None,
        View,
        CopyToClipboard,
        DialNumber,
        ComposeSms,
        ComposeEmail,
        OpenWebAddress
    }
}
