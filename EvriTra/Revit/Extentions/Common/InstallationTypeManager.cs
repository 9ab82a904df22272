using System;

namespace EvriTra.Revit.Extentions.Common
{
    /// <summary>
    /// The edition a package installs, from its "InstallationType" parameter.
    /// </summary>
    public static class InstallationTypeManager
    {
        public enum InstallationType
        {
            Free,
            Corporative,
            Power
        }

        /// <summary>
        /// Reads the edition name, in any case. A missing or unknown name throws.
        /// </summary>
        public static InstallationType GetInstallationType(string installationType)
        {
            return (InstallationType)Enum.Parse(typeof(InstallationType), installationType.Trim(), true);
        }
    }
}
