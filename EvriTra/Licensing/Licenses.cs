using Ac.Products;
using Ac.Products.Licence;
using System.Reflection;

namespace EvriTra.Licensing
{
    /// <summary>
    /// The licence checks of the editions: each asks the licence manager whether this machine holds a
    /// licence for the add-in's component of the installed package.
    /// </summary>
    public static class Licenses
    {
        public static bool CheckForSmartBrowserPowerLicense() => CheckForComponentLicense();

        public static bool CheckForSmartBrowserProLicense() => CheckForComponentLicense();

        public static bool CheckForSmartBrowserSimpleLicense() => CheckForComponentLicense();

        public static bool CheckForLibraryManagerLicense() => CheckForComponentLicense();

        private static bool CheckForComponentLicense()
        {
            Package package = Package.Load();
            InstalledPackageBase installedPackage = InstalledPackageAnalizer.GetInstalledPackage(package, Assembly.GetExecutingAssembly().Location);
            return package != null && installedPackage != null && Manager.CheckLicence(package, installedPackage, SmartBrowser.CurrentComponentId.Id);
        }
    }
}
