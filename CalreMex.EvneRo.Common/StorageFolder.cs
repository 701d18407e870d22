/*
 * Storage locations: the application folder or the data folder.
 */
namespace CalreMex.EvneRo.Common
{
    public enum StorageFolder
    {
        Application,
        Data
    }
}
