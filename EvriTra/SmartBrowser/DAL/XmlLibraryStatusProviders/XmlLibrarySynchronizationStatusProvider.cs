/*
 * Works out a LibraryStatus for one library location by loading its family list through the
 * injected XML reader. That list is checked against the file system, cached URLs and, for cloud
 * libraries, the cloud copy of the list. Each check returns UpToDate or a single status, and the
 * non-UpToDate results are combined with bitwise OR. Results are cached per XML path until a Reset
 * request or ResetCache, and the Reset flag is passed on to the reader as well. Any exception
 * yields the status reached so far, without caching it.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Utilities;
using EvriTra.Utilities.WebUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryStatusProviders
{
    /// <summary>
    /// Setting Reset to true discards the cached status for this library before it is evaluated.
    /// </summary>
    public class LibraryStatusProviderArgs
    {
        public LibraryLocation Lib { get; private set; }
        public bool Reset { get; private set; }

        public LibraryStatusProviderArgs(LibraryLocation lib, bool reset = false)
        {
            Lib = lib;
            Reset = reset;
        }
    }

    public class XmlLibrarySynchronizationStatusProvider : IXmlLibrarySynchronizationStatusProvider
    {
        /// <summary>
        /// Status per XML path as computed in Provide; replaced wholesale by ResetCache.
        /// </summary>
        private Dictionary<string, LibraryStatus> _cachedLibraryInfo = new Dictionary<string, LibraryStatus>();
        IValueProvider<LibraryMainInfoProviderArgs, List<FamilyDatePathAndExternalFilesPaths>> _xmlFamilyDatePathAndExternalPathReader;

        public XmlLibrarySynchronizationStatusProvider(IValueProvider<LibraryMainInfoProviderArgs, List<FamilyDatePathAndExternalFilesPaths>> xmlFamilyDatePathAndExternalPathReader)
        {
            _xmlFamilyDatePathAndExternalPathReader = xmlFamilyDatePathAndExternalPathReader;
        }

        public LibraryStatus Provide(LibraryStatusProviderArgs args)
        {
            LibraryStatus lblStatus = LibraryStatus.UpToDate;
            // Global libraries use StorageLocation as the XML path. Cloud ones use
            // OriginalStorageLocation or, when that is null, URLUtils.RTrim of StorageLocation
            // followed by the ID and "/xml". Any other storage type gets an empty path and ends up
            // UpToDate.
            string libXmlPath = (args?.Lib?.StorageType == LibraryStorageType.Global) ? args?.Lib?.StorageLocation : (args?.Lib?.StorageType == LibraryStorageType.Cloud) ? args?.Lib?.OriginalStorageLocation ?? URLUtils.RTrim(args?.Lib?.StorageLocation) + args?.Lib?.ID + "/xml" : string.Empty;
            // The ID is later passed to the reader as the path for the cloud copy of the family
            // list.
            string libdID = (args?.Lib?.StorageType == LibraryStorageType.Cloud) ? args?.Lib?.ID : string.Empty;
            try
            {
                // Global libraries need an existing XML file, and cloud ones accept a file or a
                // valid URL; anything else skips all checks and returns UpToDate.
                if (args != null && args.Lib != null && ((args.Lib.StorageType == LibraryStorageType.Global && InputOutputUtilities.FileExists(libXmlPath)) || (args.Lib.StorageType == LibraryStorageType.Cloud && (InputOutputUtilities.FileExists(libXmlPath) || URLUtils.IsValidURL(libXmlPath)))))
                {
                    if (args.Reset && _cachedLibraryInfo.ContainsKey(libXmlPath)) _cachedLibraryInfo.Remove(libXmlPath);
                    if (_cachedLibraryInfo.ContainsKey(libXmlPath)) lblStatus = _cachedLibraryInfo[libXmlPath];
                    else
                    {

                        // For cloud libraries, the first families location and first extra-files
                        // location become the reader's root and PNG folders, which redirects URL
                        // paths to those local folders.
                        List<FamilyDatePathAndExternalFilesPaths> libInfo = _xmlFamilyDatePathAndExternalPathReader.Provide(new LibraryMainInfoProviderArgs(libXmlPath, args.Reset, args.Lib.StorageType == LibraryStorageType.Cloud ? args.Lib.FamiliesLocations.FirstOrDefault() : null, args.Lib.StorageType == LibraryStorageType.Cloud ? args.Lib.ExtraFilesLocations.FirstOrDefault() : null));
                        if (libInfo != null)
                        {
                            // An empty family list is replaced by one entry for the library
                            // itself, so the checks still have something to test. That entry uses
                            // its storage location as path, DateTime.MinValue as date and its
                            // first families location as root folder.
                            if (libInfo.Count == 0) libInfo.Add(new FamilyDatePathAndExternalFilesPaths(args.Lib.FamiliesLocations.FirstOrDefault(), args.Lib.StorageLocation, args.Lib.StorageName, DateTime.MinValue.ToString(), args.Lib.ExtraFilesLocations.FirstOrDefault(), null, false));
                            var lblChecked = CheckFilesExistance(libInfo);
                            // Date, preview, DWFX and cloud checks run only when every family file
                            // exists; a Corrupted library gets only the new-files check added.
                            if (lblChecked == LibraryStatus.UpToDate)
                            {
                                // Example: if CheckFilesDate gives NeedSynch and CheckPngFiles
                                // gives MissingOtherFiles, the result is NeedSynch |
                                // MissingOtherFiles. An exception here, such as an unparseable
                                // date, skips the rest, and the method returns UpToDate uncached.
                                List<LibraryStatus> libStatusList = new List<LibraryStatus>(){
                            CheckFilesDate(libInfo),
                            CheckForNewFiles(libInfo),
                            CheckPngFiles(libInfo),
                            CheckDWFXFiles(libInfo)
                        };

                                if (!string.IsNullOrEmpty(libdID))
                                {
                                    // The cloud list is read with the library ID as path and no
                                    // folders, so its paths are not redirected.
                                    List<FamilyDatePathAndExternalFilesPaths> libCloudInfo = _xmlFamilyDatePathAndExternalPathReader.Provide(new LibraryMainInfoProviderArgs(libdID, args.Reset, null, null));
                                    libStatusList.Add(CompareLocalWithCloud(libInfo, libCloudInfo));
                                }
                                // UpToDate entries are dropped before OR-ing, so only real
                                // problems form the result; if none remain, the status stays
                                // UpToDate.
                                libStatusList.RemoveAll(s => s == LibraryStatus.UpToDate);
                                if (!CollectionUtils.IsNullOrEmptyIList(libStatusList))
                                {
                                    lblStatus = libStatusList[0];
                                    if (libStatusList.Count > 1)
                                    {
                                        for (int i = 1; i < libStatusList.Count; i++)
                                        {
                                            lblStatus = lblStatus | libStatusList[i];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                lblStatus = lblChecked;
                                LibraryStatus fsChecked = CheckForNewFiles(libInfo);
                                if (fsChecked != LibraryStatus.UpToDate) lblStatus = lblStatus | fsChecked;
                            }
                            // Cached only when the reader returned a list.
                            _cachedLibraryInfo[libXmlPath] = lblStatus;
                        }
                    }
                }
            }
            catch { }
            return lblStatus;
        }

        /// <summary>
        /// Clears only the statuses held here, not anything the reader caches.
        /// </summary>
        public void ResetCache()
        {
            _cachedLibraryInfo = new Dictionary<string, LibraryStatus>();
        }

        /// <summary>
        /// A local path is checked case-sensitively and a URL through URLUtils.CachedFileExists;
        /// one missing family marks the whole library Corrupted.
        /// </summary>
        private LibraryStatus CheckFilesExistance(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            if (libInfo.Any(x => !URLUtils.IsValidURL(x.Path) && !InputOutputUtilities.FileExistsCaseSensitive(x.Path) ||
         (URLUtils.IsValidURL(x.Path) && !URLUtils.CachedFileExists(x.Path)))) return LibraryStatus.Corrupted;
            return LibraryStatus.UpToDate;
        }

        /// <summary>
        /// The XML date and the file's last write time are both formatted to the minute before
        /// comparing, so 10:05:12 and 10:05:48 match, and the first mismatch returns NeedSynch.
        /// DateTime.Parse throws on an unreadable date, which is caught in Provide.
        /// </summary>
        private LibraryStatus CheckFilesDate(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            foreach (var path in libInfo)
            {
                DateTime lastWriteDate = DateTime.Parse(path.Date);
                var libDateTime = lastWriteDate.ToString("yyyy-MM-dd H:mm");
                var xmlFileWriteTime = InputOutputUtilities.GetLastWriteTime(path.Path);
                if (!xmlFileWriteTime.ToString("yyyy-MM-dd H:mm").Equals(libDateTime)) return LibraryStatus.NeedSynch;
            }
            return LibraryStatus.UpToDate;
        }

        /// <summary>
        /// System families are skipped; the others follow the same local-or-URL existence test as
        /// the family files.
        /// </summary>
        private LibraryStatus CheckPngFiles(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            if (libInfo.Any(x => !x.IsSystemFamily && (!URLUtils.IsValidURL(x.PngPath) && !InputOutputUtilities.FileExists(x.PngPath) ||
                (URLUtils.IsValidURL(x.PngPath) && !URLUtils.CachedFileExists(x.PngPath))))) return LibraryStatus.MissingOtherFiles;
            return LibraryStatus.UpToDate;
        }

        /// <summary>
        /// Scans each distinct root folder recursively for .rfa and .rvt files, leaving out
        /// archive-folder and backup files. Reports NewFiles when one of them equals no decoded
        /// family path exactly. A missing or null root folder throws, which stops the scan and
        /// gives UpToDate.
        /// </summary>
        private LibraryStatus CheckForNewFiles(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            try
            {
                foreach (var rootFolder in libInfo.Select(x => x.RootFolder).Distinct().ToList())
                {
                    var fileNames = Directory.GetFiles(rootFolder, "*.rfa", SearchOption.AllDirectories).ToList();
                    fileNames.AddRange(Directory.GetFiles(rootFolder, "*.rvt", SearchOption.AllDirectories).ToList());
                    if (!CollectionUtils.IsNullOrEmptyIList(fileNames))
                    {
                        List<string> eligibleFiles = fileNames.ToList().FindAll(x => !Revit.SmartBrowser.CommonFunctions.CommonFunctions.IsFromArchiveFolder(x) && !Revit.SmartBrowser.CommonFunctions.CommonFunctions.CheckIfFileIsBackupFile(x));
                        if (!CollectionUtils.IsNullOrEmptyIList(eligibleFiles))
                        {
                            if (eligibleFiles.Any(x => !libInfo.Any(f => StringUtils.DecodeString(f.Path) == x))) return LibraryStatus.NewFiles;
                        }
                    }
                }
            }
            catch { }
            return LibraryStatus.UpToDate;
        }
        /// <summary>
        /// Unlike the PNG check, system families are included, and a blank non-URL DWFX path counts
        /// as present.
        /// </summary>
        private LibraryStatus CheckDWFXFiles(List<FamilyDatePathAndExternalFilesPaths> libInfo)
        {
            if (libInfo.Any(x => !URLUtils.IsValidURL(x.DwfxPath) && !InputOutputUtilities.FileExists(x.DwfxPath) && !string.IsNullOrWhiteSpace(x.DwfxPath) ||
                (URLUtils.IsValidURL(x.DwfxPath) && !URLUtils.CachedFileExists(x.DwfxPath)))) return LibraryStatus.MissingDwfxFiles;
            return LibraryStatus.UpToDate;
        }

        /// <summary>
        /// Flags CloudSync when the two lists differ in length, or when a family name found in both
        /// has a different raw date string. With equal counts, names present in only one list are
        /// not compared.
        /// </summary>
        private LibraryStatus CompareLocalWithCloud(List<FamilyDatePathAndExternalFilesPaths> libInfo, List<FamilyDatePathAndExternalFilesPaths> libCloudInfo)
        {
            if (libInfo.Count != libCloudInfo.Count) return LibraryStatus.CloudSync;
            if (libInfo.Where(w => libCloudInfo.Where(w1 => w.FamilyName == w1.FamilyName).Any(w2 => w2.Date != w.Date)).Any()) return LibraryStatus.CloudSync;
            return LibraryStatus.UpToDate;
        }


    }
}
