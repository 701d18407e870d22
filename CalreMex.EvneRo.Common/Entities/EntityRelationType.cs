/*
 * How an entity links to another: not at all, by item id, or by field value.
 */
namespace CalreMex.EvneRo.Common.Entities
{
    public enum EntityRelationType
    {
        None,
        ItemId,
        FieldValue
    }
}
