using System;

namespace EvriTra.Utilities.FileUtils
{
    /// <summary>
    /// File information; a missing file gives DateTime.MinValue.
    /// </summary>
    public static class FileInfoUtils
    {
        public static DateTime GetLastWriteTime(string path)
        {
            return InputOutputUtilities.GetLastWriteTime(path);
        }
    }
}
