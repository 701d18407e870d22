/*
 * Icon names that items can show; None is declared first and so is the default value 0.
 */
namespace CalreMex.EvneRo.Common.Entities
{
    public enum IconType
    {
        None,
        Checkbox,
        CheckList,
        ConferenceCall,
        Contacts,
        Document,
        Documents,
        Information,
        InternetService,
        Location,
        Logout,
        Map,
        Members,
        Settings,
        Support,
        Workflow,
        Envelope
    }
}
