using System;
using System.IO;

namespace EvriTra.Revit.Extentions.Utilities
{
    public static class LibraryUtilities
    {
        /// <summary>
        /// The library folder a component was installed with, with environment variables expanded;
        /// empty when the component names none.
        /// </summary>
        public static string GetInstalledLibraryLocation(string libraryLocation)
        {
            if (string.IsNullOrWhiteSpace(libraryLocation))
            {
                return string.Empty;
            }
            return Environment.ExpandEnvironmentVariables(libraryLocation);
        }

        /// <summary>
        /// The data folder that sits in a component's program folder.
        /// </summary>
        public static string GetDataFolderPath(string programLocation)
        {
            if (string.IsNullOrWhiteSpace(programLocation))
            {
                return string.Empty;
            }
            return Path.Combine(Environment.ExpandEnvironmentVariables(programLocation), "Data");
        }
    }
}
