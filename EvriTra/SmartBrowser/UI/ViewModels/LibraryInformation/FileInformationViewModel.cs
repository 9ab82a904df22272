/*
 * Shows an XmlInformation record from a repository in a dialog, where Mode decides whether OK
 * saves it. ViewLoaded loads the record and wraps it with the mode; until then FileInformation is
 * null. OK stamps the modification time on changed data, accepts the changes, saves the model and
 * closes with true. Cancel closes with false only once CanClose allows it, and CanClose asks
 * before discarding edits.
 */
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Global;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.UI.Wrappers;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Wpf.Extensions.Base;
using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using EvriTra.Wpf.Extensions.ValidationBase;


namespace EvriTra.SmartBrowser.UI.ViewModels.LibraryInformation
{
    public class FileInformationViewModel : ViewModelBaseWithUIValidation
    {
        //Services

        private IFactory<IRepositoryWithMaybe<XmlInformation>, string> _fileInformationRepositoryFactory;
        private IMessageDialogService _messageService;
        private XmlInformationWrapper _fileInformation;
        private IRepository<XmlInformation> _fileInfoRepository;

        /// <summary>
        /// In FormState.View the OK command saves nothing and only closes the view.
        /// </summary>
        private FormState _mode;


        public FormState Mode
        {
            get => _mode;
            set => SetProperty(ref _mode, value);
        }

        public XmlInformationWrapper FileInformation
        {
            get => _fileInformation;
            set => SetProperty(ref _fileInformation, value);
        }


        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }


        public FileInformationViewModel(IMessageDialogService messageService,
            IRepository<XmlInformation> fileInfoRepository, FormState mode)
        {
            _messageService = messageService;
            _fileInfoRepository = fileInfoRepository;

            Mode = mode;

            Initialize();
        }

        private void Initialize()
        {
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            // OK is guarded by CanExecuteOkCommand; Cancel has no guard and relies on CanClose
            // instead.
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        public override void ViewLoaded()
        {
            FileInformation = LoadFileInformation();
            OnPropertyChanged(nameof(ViewLoaded));
        }

        private void ExecuteOkCommand(object obj)
        {
            // In View mode nothing is saved, but the view still closes with true.
            if (Mode != FormState.View)
            {
                if (FileInformation.IsChanged)
                {
                    // The stamp is written only when the wrapper reports changes, as 24-hour local
                    // time to the minute.
                    FileInformation.DateModified = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                }

                FileInformation.AcceptChanges();
                _fileInfoRepository.Save(FileInformation.Model);

            }
            CloseView(true);
        }

        private bool CanExecuteOkCommand(object obj)
        {
            bool result = false;

            // Outside View mode, OK needs a loaded wrapper without validation errors, so it stays
            // disabled until ViewLoaded has run. In View mode it is always enabled.
            if (_mode != FormState.View)
            {
                if (FileInformation != null)
                {
                    result = !FileInformation.HasErrors;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        private void ExecuteCancelCommand(object obj)
        {
            if (CanClose(null))
            {
                CloseView(false);
            }
        }

        public override bool CanClose(object parameter)
        {
            // Closing is refused only when there are unsaved changes and the user answers No,
            // which is also the dialog's default answer. With no wrapper loaded, closing is
            // allowed without asking.
            if ((FileInformation?.IsChanged ?? false)
                && _messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messageDiscardChanges", "Are you sure you want to cancel all changes?"), MessageDialogResult.No) == MessageDialogResult.No)
            {
                return false;
            }

            return true;
        }

        private XmlInformationWrapper LoadFileInformation()
        {
            // Reads the repository on every call and passes the current mode to the new wrapper.
            return new XmlInformationWrapper(_fileInfoRepository.Load(),_mode);
        }
    }
}
