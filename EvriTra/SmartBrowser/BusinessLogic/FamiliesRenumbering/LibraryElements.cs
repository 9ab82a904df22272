/*
 * Runs the sort-and-mark workflow for library family types shown in a WinForms grid.
 * RenumberLibraryElements reads the parameters of the chosen category from the grid's DataTable,
 * shows a WPF dialog for picking a sort/mark configuration, and collects the matching types. It
 * then renumbers them through the lazily built LibraryFamiliesRenumberer, writes the marks through
 * the mark setter, and shows a summary or warning report. DocH, the message dialog service and the
 * progress service must be set before the renumberer can be built. Exceptions are logged or
 * swallowed rather than passed to the caller.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.GetValueViews;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EvriTra.CommonControls.UI.ReportViews;
using EvriTra.CommonControls.UI.ReportViews.BaseViewModels;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.Interfaces;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.Comparers;
using EvriTra.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Prism.Events;
using System.Windows.Forms;
using EvriTra.BimCore.Enums;
using EvriTra.Common.DTO;
using EvriTra.Common.Model;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Services;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.ViewModels;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Views;
using EvriTra.SmartBrowser.DAL.LibraryReaders.LibraryControllers;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.Models.Interfaces;
using EvriTra.SmartBrowser.Models.Services.FilterByProviders;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    public class LibraryElements : ILibraryElements
    {
        #region Fields




        /// <summary>
        /// Created with the class; each run assigns its grid and progress service again just before
        /// it writes marks.
        /// </summary>
        private IMarkSetter _markSetter = new MarkSetter();
        /// <summary>
        /// Reachable both as this public field and through the DocH property, which reads and
        /// writes the same value.
        /// </summary>
        public DocumentContainer _docH;
        public IMessageDialogService _messageDialogService;
        private IProgressReportService _progressDialogService;
        private LibraryFamiliesRenumberer _elementRenumberer;
        private ILibraryCategoriesProvider _libraryCategoriesProvider = new LibraryCategoriesProvider();
        private ILibraryParametersProvider _libraryParametersProvider = new LibraryParametersProvider();
        private IFamiliesXmlLibraryRepositoryFactory _repositoryFactory;

        #endregion

        #region Properties

        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }

        public IMessageDialogService MessageDialogService
        {
            get => _messageDialogService;
            set => _messageDialogService = value;
        }

        public IProgressReportService ProgressDialogService
        {
            set => _progressDialogService = value;
        }

        public LibraryFamiliesRenumberer ElementRenumberer
        {
            get
            {

                // Returns null until DocH and both services are set; once built, the instance is
                // cached, so it keeps the references it was created with even if those properties
                // are later replaced.
                if (_elementRenumberer == null && DocH != null && _messageDialogService != null && _progressDialogService != null)
                {
                    _elementRenumberer = new LibraryFamiliesRenumberer(DocH, _messageDialogService, _progressDialogService);
                }
                return _elementRenumberer;

            }
        }
        /// <summary>
        /// Write-only and private, so only code inside this class can replace the factory that the
        /// constructor creates.
        /// </summary>
        private IFamiliesXmlLibraryRepositoryFactory RepositoryFactory
        {
            set => _repositoryFactory = value;
        }

        /// <summary>
        /// The explicit interface implementation adds the getter that the class's own write-only
        /// ProgressDialogService property lacks.
        /// </summary>
        IProgressReportService ILibraryElements.ProgressDialogService { get => _progressDialogService; set => _progressDialogService = value; }

        #endregion

        #region Constructors

        public LibraryElements()
        {
            _repositoryFactory = new FamiliesXmlLibraryRepositoryFactory();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Does nothing unless the type info carries a category id, the grid's DataSource is a
        /// non-null DataTable, the category yields parameters and sortMarkParameter is non-null;
        /// after confirmation it renumbers, writes and reports.
        /// </summary>
        public async Task RenumberLibraryElements(ParameterData sortMarkParameter, FamilyTypeInfo familyTypeInfo, DataGridView dataGridView)
        {
            try
            {
                long? categoryId = familyTypeInfo?.CategoryId;
                // A null familyTypeInfo also ends up here as a null id, so no dialog is shown.
                if (categoryId != null)
                {
                    DataTable sourceTable = (DataTable)dataGridView.DataSource;
                    if (sourceTable != null)
                    {
                        string categoryName = familyTypeInfo?.CategoryName;
                        CategoryNameAndId selectedCategory = new CategoryNameAndId(categoryName, categoryId.Value);
                        // The category id is cast straight to the Revit enum, and the enum's name
                        // is the key for loading configurations and building the repository
                        // manager.
                        BuiltInCategory bic = (BuiltInCategory)categoryId.Value;
                        var categoryConfigs = await SBSortMarkConfiguration.GetAllConfigurations(bic.ToString());
                        var libraryParameters = await CollectLibraryParameters(sourceTable, categoryId.Value);
                        if (!CollectionUtils.IsNullOrEmpty(libraryParameters))
                        {
                            var libraryParameterSource = new List<DisplayModel<ParameterData>>(libraryParameters.Select(x => new DisplayModel<ParameterData>(x.ParameterGUID, x.NameSource, x)));
                            // Only non-family, string-typed, writable parameters without a formula
                            // are offered as targets for writing the mark.
                            var notFamilyLibraryParameters = libraryParameterSource.FindAll(p => !p.Value.IsFamilyParameter && p.Value.BuiltInStorageType == StorageType.String
                                                                                                    && !p.Value.isReadOnly
                                                                                                    && string.IsNullOrWhiteSpace(p.Value.Formula));
                            ParameterData byConfigParam = null;
                            // The "by configuration" pseudo-parameter is offered first, but only
                            // when at least one stored configuration for the category names a mark
                            // parameter.
                            if (categoryConfigs.Any(c => c.MarkParameter != null))
                            {
                                byConfigParam = AdditionalCalculatedParameterDataUtils.ConstructByConfigurationParameterData();


                                notFamilyLibraryParameters.Insert(0, new DisplayModel<ParameterData>(byConfigParam.ParameterGUID, byConfigParam.NameSource, byConfigParam));
                            }
                            ISimpleListSelectionProvider<ParameterData> parameterSelectionProvider = new SortMarkWriteToParameterProvider(notFamilyLibraryParameters);

                            if (sortMarkParameter != null)
                            {
                                if (byConfigParam != null)
                                {
                                    // With a sort-mark parameter supplied, the pseudo-parameter is
                                    // removed from the provider's available items again, matched
                                    // by ParameterData equality.
                                    parameterSelectionProvider.AvailableItems.RemoveAll(x => x.Value.Equals(byConfigParam));
                                }
                                // Every library parameter becomes a numbering part; the calculated
                                // sort-mark number is inserted at the head with the extra true
                                // flag, which the other parts do not get.
                                List<DisplayModel<NumberingPart<ParameterData>>> ownLibraryParameters = new List<DisplayModel<NumberingPart<ParameterData>>>(libraryParameters.Select(x => new DisplayModel<NumberingPart<ParameterData>>(x.ParameterGUID, x.NameSource, new NumberingPart<ParameterData>(x))));
                                var calculatedParameter = AdditionalCalculatedParameterDataUtils.ConstructSortMarkNumberParameterData();
                                ownLibraryParameters.Insert(0, new DisplayModel<NumberingPart<ParameterData>>(calculatedParameter.ParameterGUID,
                                                                                                    calculatedParameter.NameSource,
                                                                                                    new NumberingPart<ParameterData>(calculatedParameter, true)));

                                // A new aggregator for each run, shared by the repository manager
                                // and the view model so that they can exchange events within this
                                // dialog only.
                                IEventAggregator eventAggregator = new EventAggregator();
                                RepositoryManager<SBSortMarkConfiguration> repositoryManager = SBSortMarkConfiguration.ConstructRepositoryManager(bic.ToString(), eventAggregator, sortMarkParameter);
                                var view = new SortMarkMainView(true);
                                view.Title = Mui.SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements");
                                var filters = new AvailableTypeFiltersByParameterDataProvider(DocH).Provide(libraryParameters);
                                var viewModel = new SortMarkMainViewModel(_docH, repositoryManager, eventAggregator, selectedCategory, sortMarkParameter, libraryParameterSource, ownLibraryParameters, parameterSelectionProvider, filters);
                                // Lets the view model close the dialog; ShowDialog returns a
                                // nullable bool, and GetValueOrDefault treats a null result as
                                // cancel.
                                viewModel.Close += new System.Action<bool>(view.CloseView);
                                view.DataContext = viewModel;
                                if (view.ShowDialog().GetValueOrDefault())
                                {
                                    SBSortMarkConfiguration configuration = viewModel.CurrentConfig;
                                    if (configuration != null)
                                    {
                                        // Types are collected only after the user confirms, so the
                                        // current grid selection decides which rows are
                                        // renumbered.
                                        var types = CollectoTypes(sourceTable, categoryId.Value, dataGridView);
                                        var sortedElements = ElementRenumberer.RenumberElements(configuration, types, filters);
                                        // Marks are written only when the renumberer returned at
                                        // least one marked item; a null result or an empty list
                                        // ends the run without a report.
                                        if (!CollectionUtils.IsNullOrEmptyIList(sortedElements?.MarkedItems))
                                        {
                                            if (_markSetter != null)
                                            {
                                                _markSetter.DataGridView = dataGridView;
                                                _markSetter.ProgressDialogService = _progressDialogService;
                                                var numberingFamiliesResult = _markSetter.WriteCalculatedMarks(configuration.MarkParameter, sortedElements);
                                                // Hidden here so that the report dialog is not
                                                // covered by progress; it is hidden again after the
                                                // try block on every path.
                                                _progressDialogService.Hide();
                                                ShowReport(selectedCategory.Name, configuration.MarkParameter, numberingFamiliesResult);
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged and not rethrown, so callers awaiting this task never
                // see a failure.
                LoggingUtilities.WriteToLogFile(ex);
            }

            _progressDialogService.Hide();
        }

        /// <summary>
        /// Takes the first row of the category and merges its family parameters and then its type
        /// parameters into a set, so equal ParameterData values appear once. The calculated
        /// family-name and type-name parameters are always added, even when no row matches. Any
        /// exception is swallowed, and whatever was collected by then is returned.
        /// </summary>
        private async Task<HashSet<ParameterData>> CollectLibraryParameters(DataTable dataTable, long categoryId)
        {
            HashSet<ParameterData> libraryParameters = new HashSet<ParameterData>();
            try
            {
                var firstRow = dataTable.AsEnumerable().Where(w => w.Field<FamilyTypeInfo>(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo).CategoryId == categoryId)
                                .FirstOrDefault();
                if (firstRow != null)
                {
                    var familyParameters = (List<ParameterData>)firstRow[SBGlobalConstants.ColumnName_AGAFamilyParameters];
                    foreach (var fp in familyParameters)
                    {
                        libraryParameters.Add(fp);
                    }
                    var typeParameters = ((oType)firstRow[SBGlobalConstants.ColumnName_AGAoType]).Parameters;
                    foreach (var tp in typeParameters)
                    {
                        libraryParameters.Add(tp);
                    }
                }
                libraryParameters.Add(AdditionalCalculatedParameterDataUtils.ConstructCalculatedFamilyNameParameterData());
                libraryParameters.Add(AdditionalCalculatedParameterDataUtils.ConstructCalculatedTypeNameParameterData());
                // The set is rebuilt from a sequence sorted by Source and then by ParameterName,
                // using the alphanumeric comparer.
                libraryParameters = new HashSet<ParameterData>(libraryParameters.OrderBy(x => x.Source).ThenBy(x => x.ParameterName, new AlphanumComparatorFast<string>(false)));
            }
            catch (System.Exception)
            {
            }

            return libraryParameters;
        }



        /// <summary>
        /// Builds the list of types to renumber from the category's rows, attaching the family data
        /// of each row; any exception is swallowed and an empty list returned, because the list is
        /// replaced only after ToList completes.
        /// </summary>
        private List<oType> CollectoTypes(DataTable dataTable, long categoryId, DataGridView dataGridView)
        {
            List<oType> list = new List<oType>();
            try
            {
                // Collects the distinct type names of all rows that own a selected cell, so
                // selecting several cells in one row still counts as one name.
                var selectedTypes = dataGridView.SelectedCells
                                            .Cast<DataGridViewCell>()
                                            .Select(cell => cell.OwningRow)
                                            .Select(s => ((oType)s.Cells[SBGlobalConstants.ColumnName_AGAoType].Value).Name)
                                            .Distinct()
                                            .ToList();

                // Zero or one selected name means every row of the category is used. With types A
                // and B selected, the count is 2, so only rows named A or B pass, including
                // same-named types from other families, since only Name is compared.
                list = dataTable.AsEnumerable().Where(w => w.Field<FamilyTypeInfo>(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo).CategoryId == categoryId &&
                                                        ((selectedTypes?.Count??0)<=1 || selectedTypes.Contains( ((oType)w[SBGlobalConstants.ColumnName_AGAoType]).Name))
                                                        
                                                        ).Select(s =>
                {
                    var type = (oType)s[SBGlobalConstants.ColumnName_AGAoType];
                    // The family path and a new oFamily are copied onto the type from the row's
                    // columns, so the renumberer receives family name, family parameters and path
                    // together with each type.
                    type.FamilyPath = s[SBGlobalConstants.ColumnName_FullPath].ToString();
                    type.Family = new oFamily()
                    {
                        FamilyName = s[SBGlobalConstants.ColumnName_FamilyName].ToString(),
                        FamilyParameters = (List<ParameterData>)s[SBGlobalConstants.ColumnName_AGAFamilyParameters],
                        Path = s[SBGlobalConstants.ColumnName_FullPath].ToString()
                    };
                    return type;
                })
                    .ToList();
            }
            catch (System.Exception)
            {
            }
            return list;
        }


        /// <summary>
        /// Shows a plain confirmation when every type of every family succeeded; otherwise shows a
        /// warning report listing family messages and failed types.
        /// </summary>
        private void ShowReport(string categoryName, ParameterData markParameter, NumberingResult numberingFamiliesResult)
        {
            // This repeats the IsValid test for each family, so an OK message means no family
            // would appear in the error list.
            if (numberingFamiliesResult.RenumberedFamilies.All(x => x.RenumberedTypes.All(t => t.Success)))
            {
                _messageDialogService.ShowOkDialog(Mui.SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements"),
                                                   string.Format(Mui.SmartBrowserMui.GetString("messageElementsOfCategoryRenumbered"), numberingFamiliesResult.RenumberedFamilies.Count, categoryName, markParameter.ParameterName));
            }
            else
            {
                // Families counted as warnings are only those that fail IsValid; a valid family
                // with a message still counts as processed without warnings.
                var renumberingErrorFamilies = numberingFamiliesResult.RenumberedFamilies.FindAll(x => !x.IsValid());
                List<SimpleReportItemViewModel> families = new List<SimpleReportItemViewModel>();

                foreach (var fnr in numberingFamiliesResult.RenumberedFamilies)
                {
                    // A family enters the report if it has a message, has a failed type, or both;
                    // its message and each failed type become separate rows.
                    if (!string.IsNullOrWhiteSpace(fnr.RenumberingMessage) || !fnr.IsValid())
                    {
                        // Family name plus path gives the grouping key for the report rows, so
                        // same-named families from different files stay apart.
                        string uniqueName = fnr.Family.FamilyName + " - " + fnr.Family.Path;
                        if (!string.IsNullOrWhiteSpace(fnr.RenumberingMessage))
                        {
                            families.Add(new SimpleReportItemViewModel(uniqueName,
                                                                        fnr.Family.FamilyName,
                                                                        fnr.RenumberingMessage));
                        }
                        if (!fnr.IsValid())
                        {
                            foreach (var t in fnr.RenumberedTypes)
                            {
                                // Failed types with a null Type are skipped, so they add no report
                                // row, though their family still counts as a warning.
                                if (!t.Success && t.Type != null)
                                {
                                    families.Add(new SimpleReportItemViewModel(uniqueName,
                                                                     t.Type.Name,
                                                                     t.RenumberingMessage));
                                }
                            }
                        }
                    }

                }
                ProcessedElementsWithWarningsReportView view = new ProcessedElementsWithWarningsReportView() { Title = Mui.SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements") };
                // With 5 families of which 2 fail IsValid, the report shows 5 processed, 3 without
                // warnings and 2 with warnings.
                ProcessedElementsWithWarningsReportViewModel viewModel =
                new ProcessedElementsWithWarningsReportViewModel(Mui.SmartBrowserMui.GetString("labelFamiliesRenumberingResult", "Families renumbering result"),
                                                                 processedElementsCount: numberingFamiliesResult.RenumberedFamilies.Count,
                                                                 processedElementsWithoutWarningsCount: numberingFamiliesResult.RenumberedFamilies.Count - renumberingErrorFamilies.Count,
                                                                 processedElementsWithWarningCount: renumberingErrorFamilies.Count,
                                                                 componentName: Mui.SmartBrowserMui.GetString("comboBoxItemSearchFamilyName", "Family Name"),
                                                                 processedElements: families);
                view.DataContext = viewModel;
                view.ShowDialog();
            }
        }

        #endregion
    }
}
