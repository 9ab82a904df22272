/*
 * Downloads a cloud bucket as a zip, unpacks it next to the download, and rewrites the bucket's
 * XML so that its paths point at the local folder. Execute returns true only when every step
 * finishes. An early stop returns false, and an exception returns false with its message as the
 * only error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using EvriTra.Utilities.CompressionUtils;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using EvriTra.Common.Services.Commands;
using EvriTra.Utilities;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryConnector.Cloud
{
    public class LibraryConnector : IServiceCommand<LibraryConnectorArgs, bool>
    {
        public bool Execute(LibraryConnectorArgs libraryConnectorArgs, out ICollection<string> errors)
        {
            errors = null;

            if (libraryConnectorArgs == null)
                return false;

            var id = libraryConnectorArgs.BucketId;
            var outputPath = libraryConnectorArgs.OutputPath;
            bool br = false;
            try
            {
                //download zip file
                string targetPath = BucketUtility.DownloadBucketsById(id, outputPath, ref errors);
                // Any errors reported by the download end the run before unzipping.
                if (errors != null)
                    return br;

                if (!CompressionUtils.UnZipToFolder(targetPath, Path.GetDirectoryName(targetPath)))
                    return br;

                //download xml
                XDocument xDocument = BucketUtility.LoadApiXDocument(id, ref errors);

                var xPath = new List<string> { "Family" };
                var itemToSet = "RootFolder";

                // The old root folder is read before it is overwritten, because the replacements
                // below use it to find the remote prefixes, e.g. <old root>/src/ becomes <local
                // folder>\.
                var rootFolderOldFullPath = XMLUtils.XMLReader.GetValue(xPath, itemToSet, xDocument);

                XMLUtils.XMLUpdater.SetValue(xPath, itemToSet, Path.GetDirectoryName(targetPath), ref xDocument);

                XMLUtils.XMLUpdater.Replace(xPath, "Path", rootFolderOldFullPath + "/src/",
                    Path.GetDirectoryName(targetPath) + "\\", ref xDocument);

                // Images are downloaded into the PNG folder before their paths are rewritten,
                // since the download reads the remote PNGPath values.
                XMLUtils.XMLReader.DownloadFiles(xPath, "PNGPath",
                    Path.GetDirectoryName(targetPath) + "\\PNG\\", xDocument);
                XMLUtils.XMLUpdater.Replace(xPath, "PNGPath", rootFolderOldFullPath + "/img/",
                    Path.GetDirectoryName(targetPath) + "\\PNG\\", ref xDocument);

                XMLUtils.XMLReader.DownloadFiles(xPath, "DWFXPath",
                    Path.GetDirectoryName(targetPath) + "\\", xDocument);

                // The rewritten XML is saved beside the zip under the zip's name, e.g. lib.zip
                // gives lib.xml.
                xDocument.Save(Path.GetDirectoryName(targetPath) + "\\" +
                               Path.GetFileNameWithoutExtension(targetPath) + ".xml");

                var pngDirectory = Path.GetDirectoryName(targetPath) + "\\PNG";
                if (!Directory.Exists(pngDirectory))
                    Directory.CreateDirectory(pngDirectory);

                // The zip is removed once its content and the XML are in place.
                if (File.Exists(targetPath))
                    File.Delete(targetPath);

                br = true;
                return br;
            }
            catch (Exception ex)
            {
                errors = new List<string> { ex.Message};
            }

            return br;
        }

        public void Dispose()
        {
            
        }
    }
}
