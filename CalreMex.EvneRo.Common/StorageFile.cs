/*
 * Named storage files: settings, state, data set, message box, its state, and the log.
 */
namespace CalreMex.EvneRo.Common
{
    public enum StorageFile
    {
        AppSettings,
        AppState,
        DataSet,
        MessageBox,
        MessageBoxState,
        Log
    }
}
