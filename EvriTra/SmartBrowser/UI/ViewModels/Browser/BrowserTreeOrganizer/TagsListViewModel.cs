/*
 * Drives the tag filter strip of the family browser. When FilteredTagListEvent fires, it copies
 * all tags from FamilyListVm. The user toggles tags through TagSearchCommand, which edits the
 * pressed list and publishes SelectedTagsChanged. Visible is rebuilt on every read, with pressed
 * tags first and the remaining tags after them, each wrapped in a TagViewModel that shares the
 * pressed list to pick its colour. BackToMainEvent and the clear and without-tags commands all
 * replace the pressed list with an empty one.
 */
namespace EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using DAL.LibraryReaders;
    using Models.FamilyLibrary;
    using Mui;
    using Prism.Events;
    using UI.ViewModels.Events;
    using EvriTra.Wpf.Extensions.Base;

    public class TagsListViewModel : ViewModelBase
    {
        private IEventAggregator _eventAggregator;
        private LibraryManager _libraryManager;
        private FamilyListViewModel _familyListVm;
        private string _noTagsText = SmartBrowserMui.GetString("labelNone", "");
        private Visibility _noAppliedTagsVisibility = Visibility.Collapsed;
        private List<oTag> _pressedTagList = new List<oTag>();
        private List<oTag> _allTagsList = new List<oTag>();
        public RelayCommand TagSearchCommand { get; private set; }
        public RelayCommand ClearTagsCommand { get; private set; }
        public RelayCommand FamiliesWithoutTagsCommand { get; private set; }
        public string NoTagsText
        {
            get { return _noTagsText; }
            set { SetProperty(ref _noTagsText, value); }
        }

        /// <summary>
        /// The getter ignores the backing field. It reads _visible, the list cached by the last
        /// read of Visible, and returns Collapsed whenever that list has any tags.
        /// </summary>
        public Visibility NoAppliedTagsVisibility
        {
            get
            {
                if (_visible != null && _visible.Count > 0)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
            set { SetProperty(ref _noAppliedTagsVisibility, value); }
        }

        public FamilyListViewModel FamilyListVm
        {
            get { return _familyListVm; }
            set { SetProperty(ref _familyListVm, value); }
        }

        public List<oTag> PressedTagList
        {
            get { return _pressedTagList; }
            set { SetProperty(ref _pressedTagList, value); }
        }

        /// <summary>
        /// Each read sorts the list in place by ordinal name comparison, which is case-sensitive,
        /// so "Zeta" sorts before "alpha".
        /// </summary>
        public List<oTag> AllTagsList
        {
            get
            {
                _allTagsList.Sort((x, y) =>
                {
                    return string.Compare(x.Name, y.Name, StringComparison.Ordinal);
                });
                return _allTagsList;
            }
            set
            {
                SetProperty(ref _allTagsList, value);
                // Visible and AdditionalButtonsVisibility are both derived from this list, so
                // bindings are told to re-read them.
                OnPropertyChanged(nameof(Visible));
                OnPropertyChanged(nameof(AdditionalButtonsVisibility));
            }
        }


        private List<TagViewModel> _visible;

        public List<TagViewModel> Visible
        {
            get
            {
                // Tags are matched by Name, not by reference, so a pressed tag that is equal by
                // name to one in the full list is not shown twice.
                List<oTag> hidenTags = AllTagsList.FindAll(x => !_pressedTagList.Exists(y => x.Name == y.Name));

                // Pressed tags keep their press order and come first, followed by the rest in name
                // order. For example, with all tags {A, B, C} and pressed [C], the result is C, A,
                // B. Every read creates new TagViewModel instances and caches them in _visible.
                return _visible =
                    _pressedTagList.Concat(hidenTags).ToList().ConvertAll<TagViewModel>(x => new TagViewModel(x, PressedTagList));
            }
            set => SetProperty(ref _visible, value);
        }
        public Visibility AdditionalButtonsVisibility
        {
            get
            {
                // Hides the extra buttons whenever no tags are loaded.
                if (_allTagsList.Count == 0)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        public TagsListViewModel(IEventAggregator eventAggregator, LibraryManager libraryManager, FamilyListViewModel familyListVm)
        {
            _eventAggregator = eventAggregator;
            _libraryManager = libraryManager;
            _familyListVm = familyListVm;
            TagSearchCommand = new RelayCommand(ExecuteTagSearchCommand);
            ClearTagsCommand = new RelayCommand(ExecuteClearTagsCommand);
            FamiliesWithoutTagsCommand = new RelayCommand(ExecuteFamiliesWithoutTagsCommand);
            _eventAggregator.GetEvent<FilteredTagListEvent>().Subscribe(GetAllTagsList);
            _eventAggregator.GetEvent<BackToMainEvent>().Subscribe(ClearPressedTagsList);
        }

        /// <summary>
        /// Handler for FilteredTagListEvent. It copies the tags so later sorting does not reorder
        /// FamilyListVm's sequence.
        /// </summary>
        private void GetAllTagsList()
        {
            AllTagsList = FamilyListVm.AllFamiliesTags.ToList();
            OnPropertyChanged(nameof(NoAppliedTagsVisibility));
        }

        /// <summary>
        /// Toggles a tag: it is added when no pressed tag has the same name, and removed otherwise.
        /// Listeners are then notified, and Visible is raised so the tags are re-ordered and
        /// recoloured.
        /// </summary>
        private void ExecuteTagSearchCommand(object obj)
        {
            var tag = obj as TagViewModel;
            if (tag != null)
            {
                if (!_pressedTagList.Any(x => x.Name == tag.Tag.Name))
                {
                    PressedTagList.Add(tag.Tag);
                }
                else
                {
                    PressedTagList.Remove(tag.Tag);
                }

                _eventAggregator.GetEvent<SelectedTagsChanged>().Publish();
                OnPropertyChanged(nameof(Visible));
            }
        }

        /// <summary>
        /// Assigns a new list instead of clearing the old one. TagViewModels built earlier still
        /// hold the old list until Visible is read again.
        /// </summary>
        private void ClearPressedTagsList()
        {
            PressedTagList = new List<oTag>();
        }

        private void ExecuteClearTagsCommand(object obj)
        {
            ClearPressedTagsList();
            _eventAggregator.GetEvent<SelectedTagsChanged>().Publish();
            OnPropertyChanged(nameof(Visible));
        }

        /// <summary>
        /// Replaces the family list's filtered families directly with those the library manager
        /// reports as having no tags, and resets the pressed tags.
        /// </summary>
        private void ExecuteFamiliesWithoutTagsCommand(object obj)
        {
            FamilyListVm.FilteredFamilies = _libraryManager.GetFamiliesWithoutTags();
            ClearPressedTagsList();
            OnPropertyChanged(nameof(Visible));
        }
    }

    /// <summary>
    /// Wraps one tag for display. It holds a reference to the shared pressed list so its colour
    /// reflects the current selection each time BackgroundColor is read.
    /// </summary>
    public class TagViewModel : ViewModelBase
    {
        private oTag _tag;
        private List<oTag> _pressedTagList;

        public oTag Tag
        {
            get => _tag;
            set => SetProperty(ref _tag, value);
        }

        public List<oTag> PressedTagList
        {
            get => _pressedTagList;
            set => SetProperty(ref _pressedTagList, value);
        }

        /// <summary>
        /// White when no pressed tag has this tag's name, and the accent colour when one does.
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                if (!PressedTagList.Any(x => x.Name == Tag.Name))
                {
                    return "#ffffffff";
                }
                else
                {
                    return "#00ACC0";
                }
            }
        }

        public TagViewModel(oTag tag, List<oTag> pressedTagList)
        {
            _tag = tag;
            _pressedTagList = pressedTagList;
        }
    }
}
