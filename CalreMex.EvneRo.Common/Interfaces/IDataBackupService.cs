namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// The platform's backup of app data; no members are called, it works once resolved.
    /// </summary>
    public interface IDataBackupService
    {
    }
}
