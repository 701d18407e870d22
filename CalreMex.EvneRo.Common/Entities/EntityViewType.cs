/*
 * View used to show an entity: none, list, form or object.
 */
namespace CalreMex.EvneRo.Common.Entities
{
    public enum EntityViewType
    {
        None,
        ListView,
        FormView,
        ObjectView
    }
}
