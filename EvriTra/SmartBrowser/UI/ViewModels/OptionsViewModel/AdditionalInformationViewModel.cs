/*
 * Backs the last step of creating a library, where a picture and the creator are set before the
 * library is read from its folder. The constructor picks defaults from the shared view model's
 * IsLocal. A local library gets the local default image on both LibInformation and
 * LibraryInformationVm, plus an empty creator that stays editable. Any other library gets the
 * cloud image on LibInformation and an empty image on LibraryInformationVm. Its creator is fixed
 * to the current API user's email. Back returns to the stored configure-library panel, and both
 * close and create leave the shared view model in Edit state.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.Common.Enums;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class AdditionalInformationViewModel : ISideOptionsViewModel
    {
        private ConfigureLibraryViewModel _configureLibraryVM;
        private bool _personCreatedEnabled;
        private OptionsMainViewModel _optionsMainVm;
        /// <summary>
        /// Both defaults are pack URIs for images compiled into the UI assembly, not file paths.
        /// The picture command can replace them with a file path.
        /// </summary>
        private string _defaultLocalImage = @"pack://application:,,,/EvriTra.SmartBrowser.UI;component/Resources/localDefault.png";
        private string _defaultCloudImage = @"pack://application:,,,/EvriTra.SmartBrowser.UI;component/Resources/cloudDefault.png";

        public bool PersonCreatedEnabled
        {
            get => _personCreatedEnabled;
            set => SetProperty(ref _personCreatedEnabled, value);
        }

        public OptionsMainViewModel OptionsMainVM
        {
            get => _optionsMainVm;
            set => SetProperty(ref _optionsMainVm, value);
        }

        public RelayCommand BackCommand { get; private set; }
        public RelayCommand CreateCommand { get; private set; }
        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand PictureSelectionCommand { get; private set; }

        public AdditionalInformationViewModel(OptionsMainViewModel optionsMainVM, ConfigureLibraryViewModel configureLibraryVM)
        {
            _configureLibraryVM = configureLibraryVM;
            _optionsMainVm = optionsMainVM;

            InitCommands();

            if (_optionsMainVm.IsLocal)
            {
                _optionsMainVm.LibInformation.Image = _defaultLocalImage;
                _optionsMainVm.LibraryInformationVm.Image = _defaultLocalImage;
                _optionsMainVm.LibInformation.PersonCreated = string.Empty;
                // PersonCreatedEnabled is set only here: true for local libraries, and false for
                // cloud ones, whose creator comes from the signed-in account.
                PersonCreatedEnabled = true;
            }
            else
            {
                _optionsMainVm.LibInformation.Image = _defaultCloudImage;
                _optionsMainVm.LibraryInformationVm.Image = string.Empty;
                // This branch reads SBApi.CurrentUser, so a non-local library needs a current user
                // before this view model is built.
                _optionsMainVm.LibInformation.PersonCreated = _optionsMainVm.SBApi.CurrentUser.email;
                PersonCreatedEnabled = false;
            }
        }

        private void InitCommands()
        {
            BackCommand = new RelayCommand(ExecuteBackCommand);
            CreateCommand = new RelayCommand(ExecuteCreateCommand);
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            PictureSelectionCommand = new RelayCommand(ExecutePictureSelectionCommand);
        }

        private void ExecuteBackCommand(object obj)
        {
            // Back goes back by swapping the side panel to the configure-library view model passed
            // in at construction. It also restores the window title from the localized
            // "labelConfigureYourLibrary" string.
            _optionsMainVm.SideOptionsVm = _configureLibraryVM;
            _optionsMainVm.WindowContentText = Mui.SmartBrowserMui.GetString("labelConfigureYourLibrary");
        }

        private void ExecuteCloseCommand(object obj)
        {
            _optionsMainVm.State = OptionsMainVMState.Edit;
            // After Edit state is set, closing goes through the create-new view model's close
            // command, held by the configure view model.
            _configureLibraryVM.CreateNewVm.ExecuteCloseCommand(obj);
        }

        private void ExecuteCreateCommand(object obj)
        {
            // The reader builds the new library from its folder first (ReadLibrary). NewLibCreated
            // and the Edit state are set next, and the view is closed last.
            _optionsMainVm.CallReader(Models.ReaderMode.ReadLibrary);
            _optionsMainVm.NewLibCreated = true;
            _optionsMainVm.State = OptionsMainVMState.Edit;
            _optionsMainVm.CloseView();
        }

        private void ExecutePictureSelectionCommand(object obj)
        {
            // The dialog allows one .jpg or .png file. If it is cancelled, both image values keep
            // their current contents. If a file is chosen, its path is written to both targets.
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Multiselect = false;
            dialog.Filter = "Image files |*.jpg;*.png";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _optionsMainVm.LibInformation.Image = dialog.FileName;
                _optionsMainVm.LibraryInformationVm.Image = dialog.FileName;
            }
        }
    }
}
