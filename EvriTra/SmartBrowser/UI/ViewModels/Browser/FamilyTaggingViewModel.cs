/*
 * Backs a tagging panel that shows the tags applied to the selected families and every tag in the
 * library, and passes add and remove requests to the library manager. Each command that reaches
 * the manager sets IsChanged and reloads both lists through UpdatedTags. It then raises
 * notifications for the two empty-list visibilities and sends an analytics event. The most
 * recently constructed instance is kept in a static field and returned by GetInstance. Closing
 * publishes a hide event instead of changing tags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using EvriTra.CollectionExtensions;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.SmartBrowser.DAL.LibraryReaders;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using EvriTra.Wpf.Extensions.Base;
using Prism.Events;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
	public class FamilyTaggingViewModel : ViewModelBase
	{
		#region Public fields

		/// <summary>
		/// Set true once an add or remove reaches the library manager and false when an add or
		/// single removal is rejected; a null parameter to the remove-from-all command leaves it
		/// unchanged.
		/// </summary>
		public Boolean IsChanged;

		#endregion


		#region Private fields

		private string _tagName;
		private List<oTag> _filteredTags;
		private List<oTag> _allFamilyTags;

		private string _noTagsText = SmartBrowserMui.GetString("labelNone");

		private Visibility _noAppliedTagsVisibility = Visibility.Collapsed;
		private Visibility _noAllTagsVisibility = Visibility.Collapsed;

		private ObservableCollection<oFamily> _selected;
		private IEnumerable<oFamily> _filteredFamilies;
		private LibraryRepositoryViewModel _libraryRepositoryVm;
		private IEventAggregator _eventAggregator;

		private LibraryManager _libraryManager;

		private static FamilyTaggingViewModel _instance;

		#endregion




		#region Public properties
		
		public string NoTagsText
		{
			get => _noTagsText;
			set => SetProperty(ref _noTagsText, value);
		}

		/// <summary>
		/// The getter derives its value from _filteredTags and returns Visible when that list is
		/// null or empty, so the commands raise OnPropertyChanged for it after each reload.
		/// </summary>
		public Visibility NoAppliedTagsVisibility
		{
			get
			{
				if ((_filteredTags == null) || (_filteredTags.Count == 0))
				{
					return Visibility.Visible;
				}
				
				return Visibility.Collapsed;
			}
			set => SetProperty(ref _noAppliedTagsVisibility, value);
		}

		/// <summary>
		/// Works the same way as the applied-tag visibility, but over the list of all library tags.
		/// </summary>
		public Visibility NoAllTagsVisibility
		{
			get
			{
				if ((_allFamilyTags == null) || (_allFamilyTags.Count == 0))
				{
					return Visibility.Visible;
				}

				return Visibility.Collapsed;
			}
			set => SetProperty(ref _noAllTagsVisibility, value);
		}
		public String TagName
		{
			get => _tagName;
			set => SetProperty(ref _tagName, value);
		}				
		/// <summary>
		/// Each read sorts the stored list in place by ordinal name comparison, so "Zeta" comes
		/// before "alpha" because uppercase letters have lower code points.
		/// </summary>
		public List<oTag> FilteredTags
		{
			get
			{
				if (_filteredTags != null)
				{
					_filteredTags.Sort((x,y)=>String.Compare(x.Name, y.Name, StringComparison.Ordinal));
				}

				return _filteredTags;
			}
			set => SetProperty(ref _filteredTags, value);
		}
		
		public List<oTag> AllFamilyTags
		{
			get
			{
				if (_allFamilyTags != null)
				{
					_allFamilyTags.Sort((x,y)=>String.Compare(x.Name, y.Name, StringComparison.Ordinal));
				}

				return _allFamilyTags;
			}
			set => SetProperty(ref _allFamilyTags, value);
		}

		public ObservableCollection<oFamily> Selected
		{
			get => _selected;
			set => SetProperty(ref _selected, value);
		}

		public IEnumerable<oFamily> FilteredFamilies
		{
			get => _filteredFamilies;
			set => SetProperty(ref _filteredFamilies, value);
		}

		public LibraryRepositoryViewModel LibraryRepositoryVm
		{
			get => _libraryRepositoryVm;
			set => SetProperty(ref _libraryRepositoryVm, value);
		}

		public IEventAggregator EventAggregator
		{
			set => _eventAggregator = value;
			get => _eventAggregator;
		}
		


		#endregion




		#region Commands

		public RelayCommand AddTagCommand { get; private set; }
		public RelayCommand CloseTagCommand { get; private set; }
		public RelayCommand RemoveTagCommand { get; private set; }
		public RelayCommand RemoveTagsCommand { get; private set; }

		#endregion

		/// <summary>
		/// Получить экземпляр модели представления.
		/// </summary>
		public static FamilyTaggingViewModel GetInstance()
		{
		    // Returns the last instance whose constructor finished, or null before any has been
		    // built.
		    return _instance;
		}



		

		#region Ctors

        /// <summary>
        /// Конструктор.
        /// </summary>
		public FamilyTaggingViewModel(IEventAggregator eventAggregator,
									  IEnumerable<oFamily> filteredFamilies,
									  ObservableCollection<oFamily> selected,
									  LibraryManager	 libraryManager,
									  LibraryRepositoryViewModel	libraryRepositoryVm)
		{
			_eventAggregator = eventAggregator;

			_filteredFamilies = filteredFamilies;
			_selected = selected;

			_libraryManager = libraryManager;
			_libraryRepositoryVm = libraryRepositoryVm;

			// Loads tags before the commands exist, because UpdatedTags needs only the manager and
			// the selection assigned above.
			UpdatedTags();


			#region Commands

			AddTagCommand = new RelayCommand(ExecuteAddTagCommand);
			CloseTagCommand = new RelayCommand(ExecuteCloseTagCommand);
			RemoveTagCommand = new RelayCommand(ExecuteRemoveTagCommand);
			RemoveTagsCommand = new RelayCommand(ExecuteRemoveTagsCommand);

			#endregion


			IsChanged = false;

            // Присвоить статический атрибут экземпляра.
            _instance = this;
		}

		#endregion
		
		
		private void ExecuteAddTagCommand(Object obj)
		{
			// A non-null parameter replaces TagName, and a non-string parameter becomes null
			// through the as cast; with a null parameter the text already bound to TagName is
			// used.
			if (obj != null)
			{
				TagName = obj as String;
			}
			
			// An empty name or no selection rejects the command without touching the library.
			if (String.IsNullOrEmpty(TagName) || Selected == null)
			{ 
				IsChanged = false;
				return;
			}

			_libraryManager.AddTagToFamily(Selected, TagName);

			IsChanged = true;

			// Clears the input before the refresh so it is empty for the next tag.
			ClearTagNameBox();

			UpdatedTags();

			OnPropertyChanged(nameof(NoAllTagsVisibility));
			OnPropertyChanged(nameof(NoAppliedTagsVisibility));

			Ga4Helper.SendSuccessEventToGa("FamilyTaggingAddTagCmd", "None");
		}

		

		private void ExecuteCloseTagCommand(Object obj)
		{
			_eventAggregator.GetEvent<SmartBrowserHideEvent>().Publish();
			Ga4Helper.SendSuccessEventToGa("FamilyTaggingCloseTagCmd", "None");
		}

		
		/// <summary>
		/// Removes the tag only from the selected families; the remove-all command below needs no
		/// selection.
		/// </summary>
		private void ExecuteRemoveTagCommand(Object obj)
		{
			if (obj == null || Selected == null)
			{
				IsChanged = false;
				return;
			}

            String selectedTag = obj as String;

			_libraryManager.RemoveTagFromFamily(Selected, selectedTag);

			IsChanged = true;

 			UpdatedTags();

			OnPropertyChanged(nameof(NoAllTagsVisibility));
			OnPropertyChanged(nameof(NoAppliedTagsVisibility));
			Ga4Helper.SendSuccessEventToGa("FamilyTaggingRemoveTagCmd", "None");
		}

		
        private void ExecuteRemoveTagsCommand(Object obj)
        {
            // Unlike the single removal, a null parameter returns without resetting IsChanged.
            if (obj == null)
            {
				return;
            }

            String selectedTag = obj as String;

            // Удалить тег у всех семейств.
			_libraryManager.RemoveTagFromAllFamilies(selectedTag);

			IsChanged = true;

 			UpdatedTags();

			OnPropertyChanged(nameof(NoAllTagsVisibility));
			OnPropertyChanged(nameof(NoAppliedTagsVisibility));

			Ga4Helper.SendSuccessEventToGa("FamilyTaggingRemoveTagsCmd", "None");
        }



		#region Special methods

		private void UpdatedTags()
		{
			// The current FilteredTags list goes to the manager with the selection, and reading it
			// also sorts it. Without a selection the applied list keeps its previous value, while
			// the list of all tags is always reloaded.
			if (Selected != null)
			{
				FilteredTags = _libraryManager.GetSelectedFamiliesTags(Selected, FilteredTags);
			}

			AllFamilyTags = _libraryManager.GetAllFamiliesTags();
		}

		#endregion


		#region MUI Methos

		/// <summary>
		/// Очистить текст в панели к которой остлеживается возможность определения тегов для семейства
		/// </summary>
		private String ClearTagNameBox()
		{
			// Assigning through TagName raises the property change, so a bound text box empties;
			// the assigned empty string is also returned.
			return TagName = String.Empty;
		}

		#endregion
	}
}
