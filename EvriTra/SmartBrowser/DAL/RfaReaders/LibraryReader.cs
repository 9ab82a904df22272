/*
 * Chooses and runs the library reader for a request. Provide obtains library information (from the
 * caller, or from the information provider in Render mode or when none is given) and then hands
 * one RfaReaderArgs to the cloud connector, the reader or the synchronizer depending on ReaderMode
 * and synchronization status. The result starts as Failed and stays so when no reader runs;
 * exceptions are logged, not rethrown.
 */
using System.Data;
using EvriTra.Common;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.ElementExtentions;
using EvriTra.Repository;
using EvriTra.Repository.Repositories;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Common.UI;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.ProgressBar;

namespace EvriTra.SmartBrowser.DAL.RfaReaders
{
  public class LibraryReader : ILibraryReader, IValueProvider<LibraryReaderArgs, RfaReaderResult>
    {
        private DocumentContainer _docH;
        private IXmlInformationProvider _xmlInfoFiller;
        private IRfaReader _rfaReader;
        private IRfaReader _rfaSynchronizer;
        private IRfaReader _rfaCloudConnector;
        private IMessageDialogService _messageService;

        /// <summary>
        /// Leaves the cloud connector null, so Render requests made through this constructor return
        /// a Failed result.
        /// </summary>
        public LibraryReader(DocumentContainer docH,
            IXmlInformationProvider xmlInfoFiller,
            IRfaReader rfaReader,
            IRfaReader rfaSynchronizer,
            IMessageDialogService messageService)
        {
            _docH = docH;
            _xmlInfoFiller = xmlInfoFiller;
            _rfaReader = rfaReader;
            _rfaSynchronizer = rfaSynchronizer;
            _messageService = messageService;
        }

        public LibraryReader(DocumentContainer docH,
            IXmlInformationProvider xmlInfoFiller,
            IRfaReader rfaReader,
            IRfaReader rfaSynchronizer,
            IRfaReader rfaCloudConnector,
            IMessageDialogService messageService)
        {
            _docH = docH;
            _xmlInfoFiller = xmlInfoFiller;
            _rfaReader = rfaReader;
            _rfaSynchronizer = rfaSynchronizer;
            _rfaCloudConnector = rfaCloudConnector;
            _messageService = messageService;
        }

        #region IValueProvider

        public RfaReaderResult Provide(LibraryReaderArgs args)
        {
            RfaReaderResult rfaReaderResult = new RfaReaderResult(ReadStatus.Failed, null);
            try
            {
                XmlInformation xmlInformation = args.LibInformation;

                // FormState is Edit when the library file already exists or storage is cloud, New
                // otherwise; Render asks for read-only access, every other mode for read-write.
                XmlInformationProviderArgs xmlFillerArgs = new XmlInformationProviderArgs(args.LibLocation.StorageLocation, (args.LibLocation.StorageType == LibraryStorageType.File && InputOutputUtilities.FileExists(args.LibLocation.StorageLocation)) || args.LibLocation.StorageType == LibraryStorageType.Cloud ? Global.FormState.Edit : Global.FormState.New, args.Mode == ReaderMode.Render ? AccessType.ReadOnly : AccessType.ReadWrite);
                // The provider receives storage type, ID and directories through
                // ExtendedProperties and may change "ID" there, which is copied back to
                // LibLocation below.
                xmlFillerArgs.ExtendedProperties.Add("LibraryStorageType", args.LibLocation.StorageType);
                xmlFillerArgs.ExtendedProperties.Add("ID", args.LibLocation.ID);
                xmlFillerArgs.ExtendedProperties.Add("FamiliesLocations", args.FamiliesDir);
                xmlFillerArgs.ExtendedProperties.Add("ExtraFilesLocations", args.ExtraFilesDirectory);
                // A caller-supplied XmlInformation is reused except in Render mode, which always
                // reloads it; a null result skips every reader.
                if (xmlInformation == null || args.Mode == ReaderMode.Render)
                {
                    xmlInformation = _xmlInfoFiller.Provide(xmlFillerArgs);
                }
                if (xmlInformation != null)
                {
                    if (xmlFillerArgs.ExtendedProperties.ContainsKey("ID"))
                    {
                        args.LibLocation.ID = xmlFillerArgs.ExtendedProperties["ID"].ToString();
                    }
                    RfaReaderArgs rfaReaderArgs = new RfaReaderArgs(args.LibLocation, args.FamiliesDir, args.ExtraFilesDirectory, xmlInformation, args.Config, args.LibrarySynchronizationStatus);

                    if (args.Mode == ReaderMode.Render)
                    {
                        if (_rfaCloudConnector != null)
                        {
                            rfaReaderResult = _rfaCloudConnector.Provide(rfaReaderArgs);
                        }
                    }
                    else if (args.Mode == ReaderMode.ReadLibrary)
                    {
                        // For an outdated library, reading proceeds only after the user agrees and
                        // synchronization succeeds; a No keeps the Failed result.
                        if (CommonFunctions.CheckIfXmlIsOldVersion(xmlInformation))
                        {
                            if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(), string.Format(SmartBrowserMui.GetString("messageOldVersionSynchronize", ""), args.LibLocation.StorageLocation, ConfigAppDomain.GetComponentDisplayName()), MessageDialogResult.Yes) == MessageDialogResult.Yes)
                            {
                                rfaReaderResult = _rfaSynchronizer.Provide(rfaReaderArgs);
                                if (rfaReaderResult.State == ReadStatus.Success)
                                {
                                    rfaReaderResult = _rfaReader.Provide(rfaReaderArgs);
                                }
                            }
                        }
                        else
                        {
                            rfaReaderResult = _rfaReader.Provide(rfaReaderArgs);
                        }
                    }
                    else
                    {
                        // Any other mode is a synchronization request; a NotSynchronized status
                        // only shows the up-to-date message and returns Failed.
                        if (args.LibrarySynchronizationStatus == LibraryStatus.NotSynchronized)
                        {
                            _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messageLibraryIsUpToDate", "Library is up to date"));
                        }
                        else
                        {
                            rfaReaderResult = _rfaSynchronizer.Provide(rfaReaderArgs);
                            // When the NewFiles flag is set and the synchronization was not cancelled, the
                            // reader runs after it to add the new files. Its result replaces the synchronizer's
                            // result.
                            if (args.LibrarySynchronizationStatus.HasFlag(LibraryStatus.NewFiles) && rfaReaderResult.State != ReadStatus.Canceled)
                            {
                                rfaReaderResult = _rfaReader.Provide(rfaReaderArgs);
                            }
                        }
                    }
                }


            }
            catch (System.Exception ex)
            {
                // The result returned is the last one assigned before the exception.
                LoggingUtilities.WriteToLogFile(ex.ToString());
            }
           
            return rfaReaderResult;
        }

        #endregion

    }

}
