/*
 * Field kinds with fixed numeric values; Unknown is -1, and Login takes 8, the value after
 * Document.
 */
namespace CalreMex.EvneRo.Common.Entities
{
    public enum DataFieldType
    {
        Text = 0,
        Heading = 1,
        Telephone = 2,
        WebAddress = 3,
        EmailAddress = 4,
        DatePeriod = 5,
        HtmlDocument = 6,
        Document = 7,
        Unknown = -1,
        Login = 8
    }
}
