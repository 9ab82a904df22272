/*
 * Hosts the options window, which is built from the main options view model and the company
 * library repository view model. Load is forwarded to both in the same order, main first. Close
 * calls OnClose on both before closing the view.
 */
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class BrowserOptionsMainViewNewViewModel : ViewModelBase
    {
        public OptionsMainViewModel MainVm { get; private set; }
        public CompanyLibraryRepositoryViewModel CompanyVm { get; private set; }
        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public BrowserOptionsMainViewNewViewModel(OptionsMainViewModel mainVm, CompanyLibraryRepositoryViewModel companyVm)
        {
            MainVm = mainVm;
            CompanyVm = companyVm;
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        public override void ViewLoaded()
        {
            MainVm.ViewLoaded();
            CompanyVm.ViewLoaded();
        }

        private void ExecuteCloseCommand(object obj)
        {
            MainVm.OnClose();
            CompanyVm.OnClose();
            CloseView();
        }

        /// <summary>
        /// Cancel closes the window without calling OnClose on either view model.
        /// </summary>
        private void ExecuteCancelCommand(object obj)
        {
            CloseView();
        }
    }
}
