namespace EvriTra.SmartBrowser.Models
{
    /// <summary>
    /// Not marked Flags, unlike LibraryStatus, so each value is used on its own.
    /// </summary>
    public enum ReaderMode
    {
        /// <summary>
        /// when smart browser has to simply read files
        /// </summary>
        Read,

        /// <summary>
        /// when teh selected library has to be updated according to another library or other files 
        /// </summary>
        Synchronize,

        /// <summary>
        /// when we need acces to the cloud to get the necessary files
        /// </summary>
        ConnectToCloud,
        ReadLibrary,
        ReadWithSynchronization,
        ReadWithoutSynchronization,
        ReadToCloud,
        Cloud,
        Render,
        readGlobally,
        readAndSaveChanges,
    }
}
