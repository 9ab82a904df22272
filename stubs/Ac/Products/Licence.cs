// Stand-in for the maker's Ac.Products.Licence: the licence manager. It holds no licence and grants
// none: every check refuses. The About box prints the package and component data.
namespace Ac.Products.Licence
{
    public static class Manager
    {
        public static bool CheckLicence(Package package, InstalledPackageBase installedPackage, string componentId) => false;

        public static void ShowAboutInfo(InstalledPackageBase installedPackage, Package package, string componentId, string text, bool showLicenceButton)
        {
            var component = package.Components.FirstOrDefault(c => string.Equals(c.Definition.Id, componentId, StringComparison.OrdinalIgnoreCase));
            Console.WriteLine("[About] " + (component?.DisplayName ?? componentId));
            Console.WriteLine($"[About] {package.DisplayName} {package.Definition.VersionMajor}.{package.VersionMinor}.{package.VersionBuild} (package {package.Definition.Id})");
            Console.WriteLine($"[About] installed in {installedPackage?.InstallLocation}, language {installedPackage?.Language}");
            Console.WriteLine("[About] " + text);
            Console.WriteLine("[About] licence: none" + (showLicenceButton ? " [Licence...]" : ""));
        }
    }
}
