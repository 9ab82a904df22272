/*
 * Hosts the full options window, combining the main options view model and the company library
 * repository view model. It forwards the view-loaded call to both. Close calls OnClose on each
 * before closing the view, while cancel closes without notifying either.
 */
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
	public  class FullOptionsMainViewModel : ViewModelBase
	{
		#region Public Childs

		#region General

		public OptionsMainViewModel MainVm { get; private set; }

		public CompanyLibraryRepositoryViewModel CompanyVm { get; private set; }
		#endregion

		#region Commands

		public RelayCommand CloseCommand { get; private set; }

		public RelayCommand CancelCommand { get; private set; }
		#endregion

		#endregion

		#region Constructor

		public FullOptionsMainViewModel(OptionsMainViewModel mainVm, CompanyLibraryRepositoryViewModel companyVm)
		{
			MainVm = mainVm;
			CompanyVm = companyVm;
			CloseCommand = new RelayCommand(ExecuteCloseCommand);
			CancelCommand = new RelayCommand(ExecuteCancelCommand);
		}
		#endregion

		#region ViewLoaded

		public override void ViewLoaded()
		{
			// Main options load first, then the company repository view.
			MainVm.ViewLoaded();
			CompanyVm.ViewLoaded();
		}
		#endregion

		#region CloseComamnd
		private void ExecuteCloseCommand(object obj)
		{
			MainVm.OnClose();
			CompanyVm.OnClose();
			CloseView(true);
		}
		#endregion

		#region Cancel Comamnd
		private void ExecuteCancelCommand(object obj)
		{
			// Unlike close, skips OnClose on both child view models.
			CloseView(true);
		}
		#endregion

	}
}
