/*
 * Reads a library XML file, local or by URL, and lists the distinct pairs of family root folder
 * and image folder that it names, keeping only roots that exist as directories. Provide logs any
 * read failure and returns null. A parse failure inside ReadXml is logged and leads to an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Utilities;
using EvriTra.Utilities.WebUtils;
using static System.IO.Path;
using static System.IO.File;
using static System.IO.FileMode;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryReaders
{
    public class RootAndExternalDir
    {
        public string Root { get; set; }
        public string External { get; set; }
    }


    public class XmlRootAndExternalFoldersReader : IValueProvider<string, List<RootAndExternalDir>>
    {
        public List< RootAndExternalDir > Provide(string fullPath)
        {
            var parse = new List< RootAndExternalDir >();
            try
            {
                parse = ReadXml(fullPath);
            }
            catch (Exception e)
            {
                LoggingUtilities.WriteToLogFile(e);
                return null;
            }

            return parse;
        }

        private List< RootAndExternalDir > ReadXml(string fullPath)
        {
            var parse = new List< RootAndExternalDir >();
            XDocument doc = null;

            // A local file is opened for shared reading; a string that is a valid URL is loaded
            // from the web instead.
            if (File.Exists(fullPath))
            {
                using (var fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    doc = XDocument.Load(fs);
            }

            if (URLUtils.IsValidURL(fullPath))
                doc = XDocument.Load(fullPath);

            if (doc != null)
            {
                try
                {
                    var rootFolder = GetDirectoryName(fullPath);
                    // Root falls back from RootFolder to the folder of Path, and then to the XML
                    // file's own folder. For example, a Path of C:\Lib\Doors\Door.rfa with no
                    // RootFolder gives C:\Lib\Doors. External is the folder of PNGPath, or empty
                    // when PNGPath is missing or empty.
                    parse = doc.Descendants("Family")
                        .Select(f => new RootAndExternalDir
                        {
                            Root = f.Element("RootFolder")?.Value ??
                                   GetDirectoryName(f.Element("Path")?.Value) ?? rootFolder,
                            External = !string.IsNullOrEmpty(f.Element("PNGPath")?.Value ?? "")
                                ? GetDirectoryName(f.Element("PNGPath")?.Value ?? "") :
                                ""
                        }).ToList();
                }
                catch (Exception e)
                {
                    LoggingUtilities.WriteToLogFile(e);
                }
            }

            // Entries whose root is missing are dropped, and then duplicates of the same root and
            // external pair collapse to one entry.
            parse = parse.Where(p=> p.Root != null && InputOutputUtilities.DirectoryExists(p.Root))
                .GroupBy(p => new
                {
                    p.Root, p.External
                }).Select(grp => grp.OrderBy(o => o.Root.Length).First()).ToList();
            return parse;
        }
    }
}
