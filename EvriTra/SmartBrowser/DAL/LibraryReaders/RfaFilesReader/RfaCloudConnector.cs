/*
 * Loads a library through a repository that the injected factory builds from the requested
 * location, while a Revit dialog handler stays attached. Provide subscribes DialogWindowsManager's
 * handler to UiApp.DialogBoxShowing, constructs and loads the repository, and then unsubscribes it
 * through Dispose before returning. An exception from Construct or Load is written to the log file
 * and gives Failed. The result carries only the status; LibraryFamilies is not set.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.SmartBrowser.Models.Interfaces;


namespace EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    public class RfaCloudConnector : IRfaReader, IValueProvider<RfaReaderArgs, RfaReaderResult>, IDisposable
    {
        #region Private Fields

        protected IMessageDialogService _messageService;
        protected IProgressReportService _progressService;

        protected IFamiliesXmlLibraryRepositoryFactory _repositoryFactory;

        #endregion

        public DocumentContainer _docH { get; set; }

        public RfaCloudConnector(DocumentContainer docH,
                                   IMessageDialogService messageService,
                                   IProgressReportService progressService,
                                   IFamiliesXmlLibraryRepositoryFactory repositoryFactory
            )
        {
            _docH = docH;
            _messageService = messageService;
            _progressService = progressService;
            _repositoryFactory = repositoryFactory;
        }

        /// <summary>
        /// Virtual, so a subclass can replace the whole load sequence.
        /// </summary>
        public virtual RfaReaderResult Provide(RfaReaderArgs args)
        {
            // Starts as Failed, so any exception leaves this status.
            var result = new RfaReaderResult(ReadStatus.Failed);

            AssignHandlers();

            try
            {
                _repositoryFactory.Construct(args.LibLocation).Load();
                result = new RfaReaderResult(ReadStatus.Success);
            }
            catch (System.Exception ex)
            {
                EvriTra.Revit.SmartBrowser.LoggerUtilities.LoggingUtilities.WriteToLogFile(ex.ToString());
            }

            // Provide calls this itself after the try block, so the handler is removed on both
            // success and failure.
            Dispose();

            return result;
        }

        protected void AssignHandlers()
        {
            // Failures while subscribing, such as a null _docH, are swallowed, so the load still
            // runs.
            try
            {
                _docH.UiApp.DialogBoxShowing += DialogWindowsManager.Application_DialogBoxShowing;
            }
            catch
            {

            }
        }

        public void Dispose()
        {
            try
            {
                _docH.UiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowing;
            }
            catch
            {

            }
        }
    }
}
