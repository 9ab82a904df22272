/*
 * Plain serializable records of an older data-load setup: the XML library path or paths, the DWFX
 * export and auto-start flags, and, for each XML file, the folders that hold its PNG and DWFX
 * files. XMLLocation only flags whether a location came from the user, which is true by default.
 */
using System;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete
{
    public class DataLoadConfigurationFields
    {
        /// <summary>
        /// Unlike the list getters in the other settings classes, this getter does not replace
        /// null, so a null assigned here reads back as null.
        /// </summary>
        private List<string> paths = new List<string>();
        public List<string> Paths
        {
            get
            {
                return paths;
            }
            set
            {
                paths = value;
            }
        }
        public string Path = string.Empty;
        public bool exportDWFX;
        public bool StartExternalSmartBrowserAutomaticaly;
        /// <summary>
        /// Left null until assigned; no default list is created.
        /// </summary>
        public List<DataLoadPNGDWFXLocations> PngDwfxStorageLocations;
        public DataLoadConfigurationFields() { }
        public DataLoadConfigurationFields(string path)
        {
            Path = path;
        }
    }
    public class DataLoadPNGDWFXLocations
    {
        public string XMLFile = "";
        public List<string> PNGDWFXLocations;

        public DataLoadPNGDWFXLocations() { }

        public DataLoadPNGDWFXLocations(string xmlFile, List<string> pngDwfxLocations)
        {
            XMLFile = xmlFile;
            PNGDWFXLocations = pngDwfxLocations;
        }
    }

    public class XMLLocation
    {
        public bool FromUserLocations = true;
        public XMLLocation() { }
        public XMLLocation(bool fromUser)
        {
            FromUserLocations = fromUser;

        }
    }
}
