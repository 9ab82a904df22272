/*
 * Holds the arguments passed to XML information providers and builds a default XmlInformation
 * stamped with the current XML version. Arguments name their source either by a path or by an
 * XmlInformation that is already loaded. Both constructors default to library view mode and info
 * access.
 */
using System.Collections.Generic;
using EvriTra.Global;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Repository.Repositories;
using EvriTra.Revit.SmartBrowser;
using EvriTra.SmartBrowser.DAL.Properties;
using EvriTra.SmartBrowser.Models;
using EvriTra.Utilities;
using EvriTra.SmartBrowser.Models.BrowserSettings;

namespace EvriTra.SmartBrowser.DAL.XmlInformationReaders
{
    public class XmlInformationProviderArgs
    {
        public string Path { get; set; }
        public XmlInformation XmlInfo { get; set; }
        public FormState UiMode { get; private set; } = FormState.LibraryViewMode;
        public AccessType Mode { get; private set; }
        /// <summary>
        /// Starts as an empty dictionary, so callers can add extra values without a null check.
        /// </summary>
        public Dictionary<string, object> ExtendedProperties { get; set; } = new Dictionary<string, object>();

        public XmlInformationProviderArgs(string path, FormState uiMode = FormState.LibraryViewMode, AccessType accessMode = AccessType.Info)
        {
            Path = path;
            UiMode = uiMode;
            Mode = accessMode;
        }

        public XmlInformationProviderArgs(XmlInformation xmlInfo, FormState uiMode = FormState.LibraryViewMode, AccessType accessMode = AccessType.Info)
        {
            XmlInfo = xmlInfo;
            UiMode = uiMode;
            Mode = accessMode;
        }

        private void SetCommonSettings()
        {
        }
    }

    public class XmlInformationDefaultFactory : IFactory< XmlInformation >
    {
        /// <summary>
        /// Returns a new object on each call, so no two callers share one default instance.
        /// </summary>
        public XmlInformation Construct()
        {
            var info = new XmlInformation()
            {
                Version = SBGlobalConstants.XML_Version
            };

            return info;
        }
    }
}
