/*
 * Loads the product package and the installed package matching the executing assembly's location,
 * once, in a static constructor. It throws if either is missing.
 */
using Ac.Products;
using Ac.Products.Licence;

namespace EvriTra.SmartBrowser
{
    class CurrentPackage
    {
        public static Package Package;
        public static InstalledPackageBase InstalledPackage;

        static CurrentPackage()
        {
            Package = Package.Load();
            if (Package == null)
                throw new System.Exception("Failed to load product information for software '" + CurrentComponentId.Id + "')");
            // The installed package is looked up from the assembly's location, so the result
            // depends on where this assembly was loaded from.
            if ((InstalledPackage = InstalledPackageAnalizer.GetInstalledPackage(Package, System.Reflection.Assembly.GetExecutingAssembly().Location)) == null)
                throw new System.Exception("Failed to load installed product information for software '" + CurrentComponentId.Id + "')");
        }

        /// <summary>
        /// Delegates to the licence manager with the loaded package, installed package and
        /// component identifier.
        /// </summary>
        public static bool CheckLicence()
        {
            return Manager.CheckLicence(Package, InstalledPackage, CurrentComponentId.Id);
        }
    }
}
