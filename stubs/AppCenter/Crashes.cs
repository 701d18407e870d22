// A stand-in of Microsoft.AppCenter.Crashes for this project: only the service type, which the app
// passes to AppCenter.Start; no crash reports are collected.
namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
