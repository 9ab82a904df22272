/*
 * View model for the lower panel of the library browser, which shows the family selected in the
 * DataGrid. A FamilySelectionChangedEvent stores the selection in SelectedFamilies. The last
 * family's types are then filtered off the UI thread through a composite of the current
 * search-event searcher and that family's own TypeSearcher, sorted, and the first type is
 * selected. Selecting a type rebuilds Parameters from the family's and the type's parameters. The
 * commands hand loading work to the task executor and the family manager; most of them act on the
 * last element of SelectedFamilies, while the type-picking dialog works over every selected
 * family.
 */
using EvriTra.Common.Excecutors.Implementations;
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser.DwfxManager;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Composition;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.DAL.FamilyManagers;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Runtime.CompilerServices;

using static EvriTra.Utilities.InputOutputUtilities;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.Utilities;
using EvriTra.CollectionExtensions;
using EvriTra.Utilities.Comparers;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// Контроллер обрабатывает состояние груды View, у которой на вкладке Загрузка выбрано семейство под DataGrid.
    /// </summary>
    public class SelectedFamilyViewModel : IDownControlViewModel
    {
        #region Поля

        private SmartBrowserType _browserType;

        private IEventAggregator _eventAggregator;

        private DocumentContainer _docH;

        /// <summary>
        /// Every load action is queued through this executor; ExecuteLoadTypeCommand also casts it
        /// to ActionExecutor to look at its pending task queue.
        /// </summary>
        private IExecutor<Action> _taskExecutor;
        private IProgressReportService _progressDialogService;
        private IMessageDialogService _messageDialogService;

        private IFamilyManager _familyLoadManager;

        /// <summary>
        /// Starts as an EmptySearcher and is replaced by each SearchEvent; it is combined with the
        /// family's own searcher in ChangeFamily, so a new search affects Types on the next
        /// selection change.
        /// </summary>
        private ISearcher<oType> _typeSearcher;

        /// <summary>
        /// Set by ChangeFamily from the selection event; commands use its last element as the
        /// current family.
        /// </summary>
        private IList<oFamily> _selectedFamilies;

        private IEnumerable<oType> _types;

        private oType _selectedType;
        private List<ParameterData> _parameters;

        #endregion

        #region Команды
        /// <summary>
        /// Enabled by Is3DDwfxAvailable, which checks that the last family's DWFX file exists.
        /// </summary>
        public RelayCommandWithRS View3DDwfxCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Loads the selected families as a whole, passing SelectedType along; enabled while at
        /// least one family is selected.
        /// </summary>
        public RelayCommandWithRS LoadCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Enabled only while a type is selected; see ExecuteLoadTypeCommand for its two modes.
        /// </summary>
        public RelayCommandWithRS LoadTypeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Opens the type-picking dialog; enabled when any selected family has more than one type.
        /// </summary>
        public RelayCommandWithRS LoadSelectedTypesCommand { get; private set; }

        public RelayCommandWithRS OpenCommand
        {
            get;
            private set;
        }
        #endregion

        #region Свойства

        /// <summary>
        /// Выбранные енумерации семейств, которые может предоставить библиотека.
        /// </summary>
        public IList<oFamily> SelectedFamilies
        {
            get { return _selectedFamilies; }
            set { this.SetProperty(ref _selectedFamilies, value); }
        }

        /// <summary>
        /// Типоразмеры выбранного семейства.
        /// </summary>
        public IEnumerable<oType> Types
        {
            get { return _types; }
            set { this.SetProperty(ref _types, value); }
        }

        /// <summary>
        /// Метод, синхронизирующий выбранный тип  с выбором отображаемых параметров в DataGrid вида параметров семейства.
        /// </summary>
        public oType SelectedType
        {
            get { return _selectedType; }
            set
            {
                // The change notification is raised first, then Parameters is rebuilt, so the
                // parameter grid follows the new type.
                this.SetProperty(ref _selectedType, value);

                if (_selectedType != null)
                {
                    // Family-level parameters of the last selected family come first, then the
                    // type's own; sorting by Source and then by name with the alphanumeric
                    // comparer puts "Width2" before "Width10".
                    List<ParameterData> list = new List<ParameterData>();
                    if (!CollectionUtils.IsNullOrEmptyIList(SelectedFamilies?.LastOrDefault()?.FamilyParameters))
                    {
                        list.AddRange(_selectedFamilies.LastOrDefault().FamilyParameters);
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(_selectedType?.Parameters))
                    {
                        list.AddRange(_selectedType.Parameters);
                    }

                    // If neither source has parameters, Parameters becomes an empty list; it
                    // becomes null only when the type is cleared.
                    if (!CollectionUtils.IsNullOrEmptyIList(list))
                    {
                        list = list.OrderBy(x => x.Source).ThenBy(x => x.ParameterName, new AlphanumComparatorFast<string>()).ToList();
                    }

                    Parameters = list;
                }
                else
                {
                    Parameters = null;
                }
            }
        }
        /// <summary>
        /// Параметры, загружаемые из файла семейства. Выбираются через DataGrid в чекбоксах.
        /// </summary>
        public List<ParameterData> Parameters
        {
            get { return _parameters; }
            set { this.SetProperty(ref _parameters, value); }
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Dependencies are stored before Initialize, because the commands and event handlers it
        /// wires up use them.
        /// </summary>
        public SelectedFamilyViewModel(
            SmartBrowserType browserType,
            DocumentContainer docH,
            IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor,
            IMessageDialogService messageDialogService,
            IProgressReportService progressDialogService,
            IFamilyManager familyLoadManager)
        {
            _browserType = browserType;
            _docH = docH;
            _eventAggregator = eventAggregator;
            _taskExecutor = taskExecutor;
            _messageDialogService = messageDialogService;
            _progressDialogService = progressDialogService;
            _familyLoadManager = familyLoadManager;
            Initialize();
        }

        /// <summary>
        /// Инициалзация полей. Инициалзация команд, подписок на события.
        /// </summary>
        private void Initialize()
        {
            // A default searcher keeps the composite searcher in ChangeFamily from getting a null
            // element before any search event arrives.
            _typeSearcher = new EmptySearcher<oType>();

            InitializeCommands();

            InitialiseSubcribes();
        }

        private void InitializeCommands()
        {
            View3DDwfxCommand = new RelayCommandWithRS(
                ExecuteView3DDwfxCommand,
                Is3DDwfxAvailable);


            LoadTypeCommand = new RelayCommandWithRS(
                ExecuteLoadTypeCommand,
                IsFamilyTypeSelected);

            LoadSelectedTypesCommand = new RelayCommandWithRS(
                ExecuteLoadSelectedTypesCommand,
                IsLoadTypesSelectedAvailable);

            LoadCommand = new RelayCommandWithRS(
                ExecuteLoadCommand,
                IsFamilySelected);

            OpenCommand = new RelayCommandWithRS(
                ExecuteOpenCommand,
                IsFamilySelected);
        }

        /// <summary>
        /// CanExecute for the 3D view; any exception while checking the path counts as unavailable.
        /// </summary>
        private bool Is3DDwfxAvailable(object obj)
        {
            try
            {
                return FileExists(SelectedFamilies?.LastOrDefault()?.DWFXPath);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Показывает 3D-вид из DWFX файла последнего выбранного семейства, если этот файл существует.
        /// </summary>
        public void ExecuteView3DDwfxCommand(object parameter)
        {
            try
            {
                // The path is read again here because the selection can change between CanExecute
                // and execution; errors from the viewer are swallowed.
                if (FileExists(SelectedFamilies?.LastOrDefault()?.DWFXPath))
                {
                    DwfxExternalFormManager.ShowDwfxViewForm(SelectedFamilies?.LastOrDefault()?.DWFXPath);
                }
            }
            catch
            {

            }
        }

        private void InitialiseSubcribes()
        {
            // Selection changes drive type filtering, search events only replace the type
            // searcher, and open requests from other views reuse OpenFamily.
            _eventAggregator.GetEvent<FamilySelectionChangedEvent>().Subscribe(ChangeFamily);
            _eventAggregator.GetEvent<SearchEvent<oType>>().Subscribe(ChangeTypeSearcher);
            _eventAggregator.GetEvent<OpenFamilyEvent>().Subscribe(OpenFamily);
        }

        private async void ChangeFamily(IList<oFamily> families)
        {
            SelectedFamilies = families;
            // A null selection clears Types and SelectedType; the SelectedType setter then sets
            // Parameters to null.
            if (families == null)
            {
                Types = Enumerable.Empty<oType>();
                SelectedType = null;
                return;
            }

            // The global searcher goes first; the last family's own searcher is added only when it
            // has one.
            List<ISearcher<oType>> searchers = new List<ISearcher<oType>>() { _typeSearcher };

            if (families.LastOrDefault()?.TypeSearcher != null)
            {
                searchers.Add(families.LastOrDefault().TypeSearcher);
            }

            CompositeSearcher<oType> combinedSearcher = new CompositeSearcher<oType>(searchers);

            // A non-empty list whose last element is null, or an empty list, yields no types.
            if (families?.LastOrDefault() != null)
            {
                // Filtering runs on the thread pool; Types is assigned after the await.
                Types = await  Task.Run(() =>
                {
                    return combinedSearcher.Search(families?.LastOrDefault()?.Types);
                });
            }
            else
            {
                Types = Enumerable.Empty<oType>();
            }


            try
            {
                // Types are ordered by name with the alphanumeric comparer, so "Type 2" precedes
                // "Type 10".
                Types = Types?.OrderBy(x => x.Name, new AlphanumComparatorFast<string>());
            }
            catch
            {
            }

            // The first sorted type is auto-selected, which fills Parameters; with no types the
            // selection becomes null.
            SelectedType = Types?.FirstOrDefault();
        }

        /// <summary>
        /// Only stores the searcher; the current Types list is not filtered again until the next
        /// selection change.
        /// </summary>
        private void ChangeTypeSearcher(SearchData<oType> typeSearcher)
        {
            _typeSearcher = typeSearcher.Searcher;
        }

        /// <summary>
        /// SelectedFamilies.ToList() runs inside the queued action, so it copies the selection as
        /// it is when the executor runs the action.
        /// </summary>
        public void ExecuteLoadCommand(object parameter)
        {
            _taskExecutor.Execute(() =>
            {

                _familyLoadManager.Load(new LoadFamiliesArgs()
                {
                    Families = SelectedFamilies.ToList(),
                    Type = SelectedType
                });
            });
        }

        /// <summary>
        /// If any selected family has its own TypeSearcher, one type per such family is loaded;
        /// otherwise SelectedType of the last family is loaded.
        /// </summary>
        public void ExecuteLoadTypeCommand(object parameter)
        {
            // When any selected family has its own TypeSearcher, one type per such family is
            // loaded: the first match of that family's searcher over its types.
            if (!CollectionUtils.IsNullOrEmptyList(SelectedFamilies.FindAllExt(x => x.TypeSearcher != null)))
            {
                List<LoadTypesArgs> typesLoadArgs = new List<LoadTypesArgs>();

                foreach (var family in SelectedFamilies.Where(x => x.TypeSearcher != null))
                {
                    // The list holds the first search match, or null when the family's searcher
                    // finds nothing.
                    typesLoadArgs.Add(new LoadTypesArgs(
                        family,
                        new List<oType>() { family.TypeSearcher.Search(family.Types)?.FirstOrDefault() }));
                }

                _taskExecutor.Execute(() =>
                {
                    _familyLoadManager.LoadTypes(typesLoadArgs);
                });

                // Returning here keeps the single-type fallback below from also running.
                return;
            }

            try
            {
                // The single-type load is queued only while the ActionExecutor has no pending
                // tasks, so repeated clicks during a load add nothing; if the executor is not an
                // ActionExecutor, the exception is caught and nothing is queued.
                if ((_taskExecutor as ActionExecutor).Tasks.Count < 1)
                {
                    _taskExecutor.Execute(() =>
                    {

                        _familyLoadManager.LoadType(
                             SelectedFamilies.LastOrDefault(),
                             SelectedType);
                    });
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows a dialog of the distinct selected families and, depending on how many types the
        /// user ticked, calls a different family manager method.
        /// </summary>
        public void ExecuteLoadSelectedTypesCommand(object parameter)
        {
            List<oFamilyForTypesSelectionViewModel> selected;

            // Distinct removes repeated references to the same family, so each family appears once
            // in the dialog.
            SelectTypesForLoadView view = new SelectTypesForLoadView(
                new SelectTypesForLoadViewModel(SelectedFamilies?.Select(x => x).Distinct().ToList()));

            if (view.ShowDialog() == true)
            {
                SelectTypesForLoadViewModel viewModel = view.DataContext as SelectTypesForLoadViewModel;

                if (viewModel?.FamilyTypes != null)
                {
                    // Closing the dialog with nothing ticked queues nothing.
                    if (viewModel.FamilyTypes.Any(f => f.FamilyTypes.Any(t => t.IsSelected)))
                    {
                        // Only families with at least one ticked type go on to loading.
                        selected = viewModel.FamilyTypes.FindAllExt(f => f.FamilyTypes.Any(t => t.IsSelected)).ToList();

                        // When every type of every listed family is ticked, all families are
                        // passed to LoadFamiliesOrTypes with their full type lists.
                        if (viewModel.FamilyTypes.All(f => f.FamilyTypes.All(t => t.IsSelected)))
                        {
                            _taskExecutor.Execute(() =>
                            {
                                _familyLoadManager.LoadFamiliesOrTypes
                                (
                                    selected.Select(s => new LoadTypesArgs
                                    (
                                        s.Family,
                                        s.FamilyTypes.Where(w => w.IsSelected).Select(sm => sm.Type).ToList()
                                    )).ToList()
                                );

                            });

                            return;
                        }

                        // Example: the dialog lists A (3 types) and B (2 types) and only A has
                        // ticks. All three ticked gives Load(A), one ticked gives LoadType, two
                        // ticked gives LoadTypes with the two types.
                        if (selected.Count == 1)
                        {
                            if (selected[0].FamilyTypes.All(t => t.IsSelected))
                            {
                                _taskExecutor.Execute(() =>
                                {
                                    _familyLoadManager.Load(selected[0].Family);
                                });

                                return;
                            }

                            if (selected[0].FamilyTypes.Count(t => t.IsSelected) == 1)
                            {
                                _taskExecutor.Execute(() =>
                                {

                                    _familyLoadManager.LoadType(selected[0].Family,
                                    selected[0].FamilyTypes.FirstOrDefault(t => t.IsSelected).Type);
                                });

                                return;
                            }

                            _taskExecutor.Execute(() =>
                            {
                                _familyLoadManager.LoadTypes(
                                selected[0].Family,
                                selected[0].FamilyTypes.Where(t => t.IsSelected).Select(t => t.Type).ToList());
                            });

                            return;
                        }

                        // Several families with partial ticks: one LoadTypesArgs per family,
                        // holding just its ticked types, sent in a single LoadTypes call.
                        List<LoadTypesArgs> typesLoadArgs = new List<LoadTypesArgs>();
                        foreach (var selected_ in selected)
                        {
                            var types = selected_.FamilyTypes.Where(t => t.IsSelected).Select(t => t.Type).ToList();

                            typesLoadArgs.Add(new LoadTypesArgs(selected_.Family, types));
                        }

                        _taskExecutor.Execute(() =>
                        {
                            _familyLoadManager.LoadTypes(typesLoadArgs);
                        });
                    }
                }
            }
        }

        public void ExecuteOpenCommand(object parameter)
        {
            // Opens the last selected family; OpenFamilyEvent reaches the same OpenFamily with a
            // family given by its publisher.
            OpenFamily(SelectedFamilies.LastOrDefault());
        }

        private void OpenFamily(oFamily family)
        {
            _familyLoadManager.Open(family);
        }

        /// <summary>
        /// Shared CanExecute for the Load and Open commands: true for a non-null, non-empty
        /// selection.
        /// </summary>
        public bool IsFamilySelected(object parameter)
        {
            try
            {
                return SelectedFamilies != null && SelectedFamilies.Count > 0;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// CanExecute for LoadTypeCommand; it depends only on SelectedType, not on the families'
        /// own searchers.
        /// </summary>
        public bool IsFamilyTypeSelected(object parameter)
        {
            return SelectedType != null;
        }

        public bool IsLoadTypesSelectedAvailable(object parameter)
        {
            try
            {
                // A family whose Types is null is counted as having fewer than two types; with no
                // selection the result is false.
                return SelectedFamilies?.Any(x => x.Types?.Count > 1) ?? false;
            }
            catch
            {
            }

            return false;
        }

        #endregion
    }
}
