/*
 * Side options panel whose only action, Close, returns to the main view through BackToMainEvent
 * and resets the 3D DWF creation setting.
 */
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.Wpf.Extensions.ValidationBase;
using Prism.Events;


namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class UpdateLibraryViewModel : ISideOptionsViewModel
    {
        private OptionsMainViewModel _optionsMainVm;
        private IEventAggregator _eventAggregator;
        public OptionsMainViewModel OptionsMainVm { get => _optionsMainVm; set => SetProperty(ref _optionsMainVm, value); }


        public RelayCommand CloseCommand { get; private set; }

        public UpdateLibraryViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;
            CloseCommand = new RelayCommand(ExecuteCloseCommand);
        }

        private void ExecuteCloseCommand(object obj)
        {
            // Create3DDwf is set to false on every close, whatever value the user left it at.
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
            _optionsMainVm.Settings.Create3DDwf = false;
        }
    }
}
