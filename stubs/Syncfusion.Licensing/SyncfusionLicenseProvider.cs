// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider: registration of the component vendor's
// key. The stand-in libraries do not check it, so registering keeps nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
