namespace CalreMex.EvneRo.Common.Entities
{
    /// <summary>
    /// The signed-in user and that user's permissions.
    /// </summary>
    public class User
    {
        public string Username { get; set; }

        public string DisplayName { get; set; }

        public bool HasOwnPassword { get; set; }

        public UserPermissions Permissions { get; set; }
    }
}
