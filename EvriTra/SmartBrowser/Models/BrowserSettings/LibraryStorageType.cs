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
        LocalShared,
        CloudShared,
        Database,
        /// <summary>
        /// Other names of a library in a local file (File) and of a cloud library (Cloud): the
        /// readers set one name and test the other (LibraryLocation infers File or Cloud, the cloud
        /// providers set Remote, the status provider tests Global, the information provider
        /// CloudLibrary).
        /// </summary>
        Global = File,
        LocalLibrary = File,
        Remote = Cloud,
        CloudLibrary = Cloud,
        localStorage = Local,
        cloudStorage = Cloud
    }
}
