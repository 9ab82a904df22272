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
    }
}
