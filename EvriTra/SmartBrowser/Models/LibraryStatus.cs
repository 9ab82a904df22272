using System;

namespace EvriTra.SmartBrowser.Models
{
    /// <summary>
    /// Flags combine: NewFilesFound | PngMissing is 4 + 16 = 20. UpToDate is 0, so it is only set
    /// when no other flag is.
    /// </summary>
    [Flags]
    public enum LibraryStatus
    {
        UpToDate=0,
        UpdateRequired = 1 << 1, //if some files were deleted or added
        NewFilesFound = 1 << 2,
        FilesMissing = 1 << 3,

        PngMissing = 1 << 4,
        DwfxMissing = 1 << 5,
        CloudUpdateRequired = 1 << 6,
        NewFiles = NewFilesFound,
        NeedSynch = UpdateRequired,
        MissingDwfxFiles = DwfxMissing,
        CloudSync = CloudUpdateRequired,
        MissingOtherFiles = 1 << 7,
        Corrupted = 1 << 8,
        NotSynchronized = 1 << 9,
        NonSynchronized = NotSynchronized,
        CloudLibrariesLoaded = 1 << 10,
        /// <summary>
        /// Set when the add-in, not the user, asked for the synchronization.
        /// </summary>
        SystemRequestFlag = 1 << 11,
        /// <summary>
        /// A family added to the library lately.
        /// </summary>
        New = 1 << 12,
        /// <summary>
        /// A family changed in the library lately.
        /// </summary>
        Updated = 1 << 13,
    }
}
