using System;

namespace CalreMex.EvneRo.Common.Entities
{
    /// <summary>
    /// A signed-in session of the JSON API: the key sent with each call and when it expires.
    /// </summary>
    public class AuthSession
    {
        public string Key { get; set; }

        public DateTime ExpiresAt { get; set; }
    }
}
