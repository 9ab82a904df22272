using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using EvriTra.Repository.Common;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// The saved items (configurations) an editor works on: the user picks the current one, and
    /// saves, saves as or renames it. Picking publishes RepositoryChangedEvent; the editor answers
    /// the save requests with the edited item (RepositorySaveEvent, ...), which is written here.
    /// </summary>
    public class RepositoryManager<T> : ViewModelBase where T : class
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IItemsFilesRepository<T> _repository;
        private readonly Func<T> _newItem;
        private readonly IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> _itemsFilter;
        private DeserializedObjectFromFile<T> _selectedItem;

        public RepositoryManager(IEventAggregator eventAggregator, IItemsFilesRepository<T> repository, Func<T> newItem,
            IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> itemsFilter = null)
        {
            _eventAggregator = eventAggregator;
            _repository = repository;
            _newItem = newItem;
            _itemsFilter = itemsFilter;
            SaveCommand = new RelayCommand(x => _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Publish());
            SaveAsCommand = new RelayCommand(x => _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Publish());
            RenameCommand = new RelayCommand(x => _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Publish(), x => SelectedItem != null);
            _eventAggregator.GetEvent<RepositorySaveEvent<T>>().Subscribe(Save);
            _eventAggregator.GetEvent<RepositorySaveAsEvent<T>>().Subscribe(SaveAs);
            _eventAggregator.GetEvent<RepositoryRenameEvent<T>>().Subscribe(Rename);
        }

        public ObservableCollection<DeserializedObjectFromFile<T>> Items { get; } = new ObservableCollection<DeserializedObjectFromFile<T>>();

        /// <summary>
        /// The current item; setting it hands its item to the editor.
        /// </summary>
        public DeserializedObjectFromFile<T> SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetProperty(ref _selectedItem, value) && value != null)
                {
                    _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(value.Item);
                }
            }
        }

        public ICommand SaveCommand { get; }

        public ICommand SaveAsCommand { get; }

        public ICommand RenameCommand { get; }

        /// <summary>
        /// Asks the name of a new or renamed item; null (or empty) cancels.
        /// </summary>
        public Func<string, string> AskName { get; set; } = current => Microsoft.VisualBasic.Interaction.InputBox("Name:", "", current);

        /// <summary>
        /// Reads the saved items (those the filter keeps) and makes the first current; with none,
        /// a new unsaved item is current.
        /// </summary>
        public Task Init()
        {
            Items.Clear();
            var items = _repository.LoadAll();
            if (_itemsFilter != null)
            {
                items = _itemsFilter.Provide(items);
            }
            foreach (var item in items)
            {
                Items.Add(item);
            }
            SelectedItem = Items.FirstOrDefault() ?? new DeserializedObjectFromFile<T>(_newItem(), null);
            return Task.CompletedTask;
        }

        private void Save(T item)
        {
            if (string.IsNullOrEmpty(SelectedItem?.FilePath))
            {
                SaveAs(item);
                return;
            }
            SelectedItem.Item = item;
            _repository.Save(item, SelectedItem.FilePath);
        }

        private void SaveAs(T item)
        {
            string name = AskName(SelectedItem?.FilePath == null ? "" : Path.GetFileNameWithoutExtension(SelectedItem.FilePath));
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            var saved = new DeserializedObjectFromFile<T>(item, _repository.GetFilePath(name));
            if (_repository.Save(item, saved.FilePath))
            {
                var existing = Items.FirstOrDefault(x => string.Equals(x.FilePath, saved.FilePath, StringComparison.OrdinalIgnoreCase));
                if (existing != null)
                {
                    Items.Remove(existing);
                }
                Items.Add(saved);
                _selectedItem = saved;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        private void Rename(T item)
        {
            var current = SelectedItem;
            if (string.IsNullOrEmpty(current?.FilePath))
            {
                SaveAs(item);
                return;
            }
            string name = AskName(Path.GetFileNameWithoutExtension(current.FilePath));
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            string newPath = _repository.GetFilePath(name);
            if (_repository.Save(item, newPath))
            {
                if (!string.Equals(newPath, current.FilePath, StringComparison.OrdinalIgnoreCase))
                {
                    _repository.Delete(current.FilePath);
                }
                current.Item = item;
                current.FilePath = newPath;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }
    }
}
