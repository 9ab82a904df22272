/*
 * Reads a library XML into a list of per-family records holding root folder, path, name, date,
 * preview and DWFX paths and a system-family flag. The XML comes from local disk or, when no such
 * file exists, from the bucket client. Results are cached per path string given in the arguments,
 * and a Reset request drops that entry before reading. Optional root and PNG folders in the
 * arguments redirect URL-based family paths and the preview paths to local folders. Errors are
 * swallowed: a family that fails is skipped, and a failure elsewhere returns whatever was
 * collected.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients;
using EvriTra.Utilities;
using EvriTra.Utilities.WebUtils;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryReaders
{
    /// <summary>
    /// The two-argument constructor leaves RootFolder and PNGFolder null, so the root folder is
    /// then read from each family's XML and no paths are redirected.
    /// </summary>
    public class LibraryMainInfoProviderArgs
    {
        public string Path { get; private set; }
        public bool Reset { get; private set; }
        public string RootFolder { get; private set; }
        public string PNGFolder { get; private set; }

        public LibraryMainInfoProviderArgs(string libPath, bool reset)
        {
            Path = libPath;
            Reset = reset;
        }

        public LibraryMainInfoProviderArgs(string libPath, bool reset, string rootFolder, string pngFolder)
        {
            Path = libPath;
            Reset = reset;
            RootFolder = rootFolder;
            PNGFolder = pngFolder;
        }
    }

    public class FamilyDatePathAndExternalFilesPaths
    {
        public string RootFolder { get; private set; }
        public string Path { get; private set; }
        public string FamilyName { get; private set; }
        public string Date { get; private set; }
        public string PngPath { get; private set; }
        public string DwfxPath { get; private set; }
        public bool IsSystemFamily { get; private set; }


        public FamilyDatePathAndExternalFilesPaths(string rootFolder, string path, string familyName, string date, string pngPath, string dwfxPath, bool isSystemFamily)
        {
            RootFolder = rootFolder;
            Path = path;
            FamilyName = familyName;
            Date = date;
            PngPath = pngPath;
            DwfxPath = dwfxPath;
            IsSystemFamily = isSystemFamily;
        }
    }

    /// <summary>
    /// Class to read family paths and dates from XML file
    /// </summary>
    public class XmlFamilyDatePathAndExternalPathReader : IValueProvider<LibraryMainInfoProviderArgs, List<FamilyDatePathAndExternalFilesPaths>>
    {

        /// <summary>
        /// Collection with cached loaded family paths and dates (xml path : list of family info)
        /// </summary>
        private Dictionary<string, List<FamilyDatePathAndExternalFilesPaths>> _cachedLibraryInfo = new Dictionary<string, List<FamilyDatePathAndExternalFilesPaths>>();

        /// <summary>
        /// Method to provide list of paths and dates from given xml path
        /// </summary>
        /// <param name="args">Arguments to load - path and key for caching</param>
        /// <returns>List of paths and dates</returns>
        public List<FamilyDatePathAndExternalFilesPaths> Provide(LibraryMainInfoProviderArgs args)
        {
            List<FamilyDatePathAndExternalFilesPaths> libInfo = new List<FamilyDatePathAndExternalFilesPaths>();
            try
            {
                // Reset only removes this path's entry; other cached libraries stay.
                if (args.Reset && _cachedLibraryInfo.ContainsKey(args.Path)) _cachedLibraryInfo.Remove(args.Path);
                // Only a non-empty cached list is reused, and empty results are never stored, so a
                // library with no families is read again on every call.
                if (_cachedLibraryInfo.ContainsKey(args.Path) && !CollectionUtils.IsNullOrEmptyIList(_cachedLibraryInfo[args.Path])) libInfo = _cachedLibraryInfo[args.Path];
                else
                {
                    Stream fs = null;
                    // FileShare.Read lets other readers keep the file open while it is parsed.
                    if (File.Exists(args.Path)) fs = new FileStream(args.Path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    else
                    {
                        // When the path is not a local file it is passed to the bucket client as
                        // is, and the returned text is written into a memory stream. The position
                        // must go back to 0, or the XmlReader would start at the end and find no
                        // families.
                        string lib = BucketClient.GetInstance().GetXmlAsString(args.Path);
                        fs = new MemoryStream();
                        StreamWriter writer = new StreamWriter(fs);
                        writer.Write(lib);
                        writer.Flush();
                        fs.Position = 0;
                    }
                    if (fs != null)
                    {
                        using (XmlReader reader = XmlReader.Create(fs))
                        {
                            reader.MoveToContent();
                            // Child values are read forward in a fixed order: RootFolder (only
                            // when none is given), FamilyName, DateModified, Path, PNGPath,
                            // DWFXPath, SystemFamily. Because the reader only moves forward, the
                            // XML must list them in that order.
                            while (reader.ReadToFollowing("Family"))
                            {
                                try
                                {

                                    // A RootFolder in the arguments takes precedence, and the XML
                                    // element is then not read at all.
                                    string rootFolder = args.RootFolder ?? XMLUtils.XMLReader.ReadToFollowingAndGetValue(reader, "RootFolder");
                                    string familyName2 = XMLUtils.XMLReader.ReadToFollowingAndGetValue(reader, "FamilyName");
                                    string name = StringUtils.DecodeString(familyName2);
                                    string familyDate2 = XMLUtils.XMLReader.ReadToFollowingAndGetValue(reader, "DateModified");
                                    string subPath2 = XMLUtils.XMLReader.ReadToFollowingAndGetValue(reader, "Path");
                                    string path = StringUtils.DecodeString(subPath2);
                                    string pngpath2 = XMLUtils.XMLReader.ReadToFollowingAndGetValue(reader, "PNGPath");
                                    string pngPath = StringUtils.DecodeString(pngpath2);
                                    string dwfxpath2 = XMLUtils.XMLReader.ReadToFollowingAndGetValue(reader, "DWFXPath");
                                    string dwfxPath = StringUtils.DecodeString(dwfxpath2);
                                    // A missing or non-boolean value leaves isSystem false.
                                    bool.TryParse(XMLUtils.XMLReader.ReadToFollowingAndGetValue(reader, "SystemFamily"), out bool isSystem);


                                    // For a URL path, when a root folder is given, the family path
                                    // becomes a local path built by
                                    // InputOutputUtilities.GetFilePath from the URL's last part
                                    // and that folder.
                                    if (!string.IsNullOrEmpty(args.RootFolder) && !string.IsNullOrEmpty(path) && URLUtils.IsValidURL(path)) path = InputOutputUtilities.GetFilePath(URLUtils.LastPart(path), args.RootFolder);
                                    // A URL PNG folder leaves preview paths unchanged. A local one
                                    // replaces each non-empty PNG and DWFX path with the folder
                                    // joined by a backslash to URLUtils.LastPart of the stored
                                    // path.
                                    if (!string.IsNullOrEmpty(args.PNGFolder) && !URLUtils.IsValidURL(args.PNGFolder))
                                    {
                                        if (!string.IsNullOrEmpty(pngPath)) pngPath = args.PNGFolder + "\\" + URLUtils.LastPart(pngPath);
                                        if (!string.IsNullOrEmpty(dwfxPath)) dwfxPath = args.PNGFolder + "\\" + URLUtils.LastPart(dwfxPath);
                                    }

                                    // The date is kept as the raw XML text; the status provider
                                    // later parses it or compares it as a string.
                                    libInfo.Add(new FamilyDatePathAndExternalFilesPaths(rootFolder, path, name, familyDate2, pngPath, dwfxPath, isSystem));

                                }
                                catch
                                {
                                }
                            }
                        }
                        fs.Close();
                    }
                    // Only lists that reach this point with entries are cached; an error thrown
                    // earlier returns the partial list uncached.
                    if (!CollectionUtils.IsNullOrEmptyIList(libInfo)) _cachedLibraryInfo[args.Path] = libInfo;
                }

            }
            catch
            {
            }
            return libInfo;
        }


    }
}
