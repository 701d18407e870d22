/*
 * Groups support contact details: a message, a contact name, an email address, a phone number and
 * a URL.
 */
namespace CalreMex.EvneRo.Common.Entities
{
    public class SupportInfo
    {
        public string Message { get; set; }
        public string ContactName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Url { get; set; }
    }
}
