namespace EvriTra.SmartBrowser.Models.BrowserSettings
{
    public enum LibraryStorageType
    {
        /// <summary>
        /// Means not yet determined; LibraryLocation.StorageType replaces it on first read when it
        /// can infer File or Cloud.
        /// </summary>
        None,
        File,
        Cloud,
        Xml,
        Local,
        LocalLibrary,
        LocalShared,
        CloudLibrary,
        CloudShared,
        Database,
        Global,
        Remote,
        localStorage = Local,
        cloudStorage = Cloud
    }
}
