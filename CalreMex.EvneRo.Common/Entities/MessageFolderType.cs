/*
 * Message folder kinds; Alerts is the only one and has value 0.
 */
namespace CalreMex.EvneRo.Common.Entities
{
    public enum MessageFolderType
    {
        Alerts
    }
}
