/*
 * Backs the options panel where the user adds or removes library folders, reading the folder path
 * typed into the shared OptionsMainViewModel. The Apply command's can-execute check does the
 * validation, and as it runs it also switches the two warning visibilities on that shared view
 * model. Any property change on the shared view model re-queries that check. Close publishes
 * BackToMainEvent through the event aggregator, and read-and-save hands the work to the main view
 * model's reader.
 */
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;
using System.IO;
using System.Windows;

namespace EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel
{
    public class AddRemoveFoldersViewModel : ISideOptionsViewModel
    {
        private OptionsMainViewModel _optionsMainVm;
        private IEventAggregator _eventAggregator;

        public OptionsMainViewModel OptionsMainVm
        {
            get => _optionsMainVm;
            set => SetProperty(ref _optionsMainVm, value);
        }

        public RelayCommand CloseCommand { get; private set; }
        public RelayCommand ApplyCommand { get; private set; }
        public RelayCommand ReadAndSaveCommand { get; private set; }

        public AddRemoveFoldersViewModel(OptionsMainViewModel optionsMainVM, IEventAggregator eventAggregator)
        {
            _optionsMainVm = optionsMainVM;
            _eventAggregator = eventAggregator;

            CloseCommand = new RelayCommand(ExecuteCloseCommand);
            ApplyCommand = new RelayCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
            ReadAndSaveCommand = new RelayCommand(ExecuteReadAndSaveCommand);

            // Without this subscription, editing the folder text would not re-run
            // CanExecuteApplyCommand, so the Apply button and the warnings would keep their old
            // state.
            _optionsMainVm.PropertyChanged += OptionsMainVm_PropertyChanged;
        }

        private void OptionsMainVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ApplyCommand.OnCanExecuteChanged();
        }

        private void ExecuteCloseCommand(object obj)
        {
            _eventAggregator.GetEvent<BackToMainEvent>().Publish();
        }

        /// <summary>
        /// An empty path allows Apply and leaves the warnings as they are. A missing folder shows
        /// only the location warning. An existing folder with no .rfa file at any depth shows only
        /// the elements warning. For example, "C:\Lib" that holds only "sub\a.rfa" passes and
        /// clears both warnings.
        /// </summary>
        private bool CanExecuteApplyCommand(object obj)
        {
            if (!string.IsNullOrEmpty(_optionsMainVm.AdditionalFolderNameText))
            {
                if (!Directory.Exists(_optionsMainVm.AdditionalFolderNameText))
                {
                    _optionsMainVm.ElementsExistValidationVisibility = Visibility.Collapsed;
                    _optionsMainVm.LocationExistValidationVisibility = Visibility.Visible;
                    return false;
                }

                // The search covers all subdirectories. It runs again on every can-execute query,
                // so it runs after each property change on the shared view model.
                if (Directory.GetFiles(_optionsMainVm.AdditionalFolderNameText, "*.rfa", SearchOption.AllDirectories).Length == 0)
                {
                    _optionsMainVm.LocationExistValidationVisibility = Visibility.Collapsed;
                    _optionsMainVm.ElementsExistValidationVisibility = Visibility.Visible;
                    return false;
                }

                _optionsMainVm.ElementsExistValidationVisibility = Visibility.Collapsed;
                _optionsMainVm.LocationExistValidationVisibility = Visibility.Collapsed;
                return true;
            }

            return true;
        }

        private void ExecuteApplyCommand(object obj)
        {
            _optionsMainVm.OnClose();
            // Clearing IsApplyEnabled after OnClose leaves the main view model marked as having
            // nothing pending to apply.
            _optionsMainVm.IsApplyEnabled = false;
            OnPropertyChanged(nameof(ExecuteApplyCommand));
        }

        private void ExecuteReadAndSaveCommand(object obj)
        {
            _optionsMainVm.CallReader(Models.ReaderMode.readAndSaveChanges);
        }
    }
}
