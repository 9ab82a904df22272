/*
 * Lets a user renumber the families of one category in a family library. It asks for a category
 * and an output parameter, shows a sort-and-mark configuration dialog, computes marks, writes them
 * into each .rfa file, re-reads the changed families into the library and reports the outcome.
 * RenumberLibraryElements drives the flow and hands the writing step to the injected executor.
 * WriteCalculatedMarks opens one family document per file path and calls SetMarkValue while a
 * Transaction is started, which SetMarkValue's SubTransaction needs. UpdateFamiliesInLibrary and
 * ShowReport then work only from the NumberingResult that writing produced, and all steps share
 * the one progress dialog service.
 */
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.GetValueViews;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EvriTra.CommonControls.UI.ReportViews;
using EvriTra.CommonControls.UI.ReportViews.BaseViewModels;
using EvriTra.Common.DTO;
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.Common.Filtering;
using EvriTra.Common.Model;
using EvriTra.ElementExtentions;
using EvriTra.ElementUtils;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Services;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.ViewModels;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Views;
using EvriTra.SmartBrowser.DAL.ExtensionMethods;
using EvriTra.SmartBrowser.DAL.FamilyManagers;
using EvriTra.SmartBrowser.DAL.LibraryReaders.LibraryControllers;
using EvriTra.SmartBrowser.DAL.Services;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Models.Services.FilterByProviders;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ac;
using Ac.Mui;
using Autodesk.Revit.DB;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    public class SortMarkFamiliesNumberer : ILibraryElementsNumbererAsync
    {
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Holds the Revit document and application. It is shared with the renumberer, the .rfa
        /// provider and the filter provider, and its UiApp feeds FamilyUtility.
        /// </summary>
        private DocumentContainer _docH;
        private readonly IExecutor<Action> _taskExecutor;
        private readonly IMessageDialogService _messageDialogService;
        private readonly IProgressReportService _progressDialogService;
        private ILibraryCategoriesProvider _libraryCategoriesProvider;
        private ILibraryParametersProvider _libraryParametersProvider;
        /// <summary>
        /// Used here only to compute marks from the chosen configuration; the marks it returns are
        /// written to files by WriteCalculatedMarks.
        /// </summary>
        private LibraryFamiliesRenumberer _elementRenumberer;
        /// <summary>
        /// Opens .rfa files by path; its result carries an error message, the opened document and
        /// the type catalog info used after saving.
        /// </summary>
        private FamilyRfaDocumentProvider _familyRfaDocumentProvider;

        /// <summary>
        /// Only the document holder and the UI and executor services come from outside; the
        /// category and parameter providers, the renumberer and the document provider are built
        /// here from them.
        /// </summary>
        public SortMarkFamiliesNumberer(DocumentContainer docH, IEventAggregator eventAggregator, IExecutor<Action> taskExecutor, IMessageDialogService messageDialogService, IProgressReportService progressDialogService)
        {
            _docH = docH;
            _eventAggregator = eventAggregator;
            _taskExecutor = taskExecutor;
            _messageDialogService = messageDialogService;
            _progressDialogService = progressDialogService;
            _libraryCategoriesProvider = new LibraryCategoriesProvider();
            _libraryParametersProvider = new LibraryParametersProvider();
            _elementRenumberer = new LibraryFamiliesRenumberer(_docH, _messageDialogService, _progressDialogService);
            _familyRfaDocumentProvider = new FamilyRfaDocumentProvider(_docH);
        }

        /// <summary>
        /// Each step ends the flow silently, with false, when its input is empty or a dialog is
        /// cancelled, and any exception is swallowed the same way. True is set only inside the
        /// executor callback, when at least one family had a type written.
        /// </summary>
        public async Task<bool> RenumberLibraryElements(IRepository<Families> libRepository, Families lib)
        {
            var result = false;
            try
            {
                // A null or empty category list ends here without any dialog.
                var collectedCategories = await _libraryCategoriesProvider.CollectCategories(lib);

                if (!collectedCategories.IsNullOrEmpty())
                {
                    // Each category is listed by its numeric id and its name; a null return means
                    // no category was chosen.
                    var selectedCategory = new SelectItemWithListViewShower<CategoryNameAndId>(
                                                new SelectItemViewModel<CategoryNameAndId>(
                                                    collectedCategories.Select(x => new DisplayModel<CategoryNameAndId>(x.Id.ToString(), x.Name, x)).ToList())
                                                , SmartBrowserMui.GetString("globalCaptionSelectCategory", "Select Category")
                                                , true).Show();

                    if (selectedCategory != null)
                    {
                        // Category ids are Revit BuiltInCategory values, so the enum's name is the
                        // key under which the saved sort-mark configurations are looked up and
                        // later stored.
                        var bic = (BuiltInCategory)selectedCategory.Id;
                        var categoryConfigs = await SBSortMarkConfiguration.GetAllConfigurations(bic.ToString());

                        // Only library families whose CategoryID equals the chosen id are
                        // renumbered; none found ends the flow.
                        var elements = lib.Family.FindAll(x => x.CategoryID == selectedCategory.Id);
                        if (!elements.IsNullOrEmptyIList())
                        {
                            var parameters = await _libraryParametersProvider.CollectLibraryParameters(elements);
                            if (!parameters.IsNullOrEmpty())
                            {
                                // Every collected parameter may be shown as an output, but only
                                // those passing the filter below can receive marks: not family
                                // parameters, String storage, writable and without a formula. A
                                // numeric or formula-driven parameter therefore never becomes a
                                // write target.
                                var availableOutputParameters = parameters.Select(x => new DisplayModel<ParameterData>(x.ParameterGUID, x.NameSource, x)).ToList();
                                var availableParamsToIncerement = availableOutputParameters.FindAll(p => !p.Value.IsFamilyParameter && p.Value.BuiltInStorageType == StorageType.String && !p.Value.isReadOnly && string.IsNullOrWhiteSpace(p.Value.Formula));

                                ParameterData byConfigParam = null;
                                // When any saved configuration of this category names its own mark
                                // parameter, a calculated by-configuration entry is put at index 0
                                // of the write targets, ahead of the real parameters.
                                if (categoryConfigs.Any(c => c.MarkParameter != null))
                                {
                                    byConfigParam = AdditionalCalculatedParameterDataUtils.ConstructByConfigurationParameterData();
                                    availableParamsToIncerement.Insert(0, new DisplayModel<ParameterData>(byConfigParam.ParameterGUID, byConfigParam.NameSource, byConfigParam));
                                }

                                ISimpleListSelectionProvider<ParameterData> markParameterDataProvider = new SortMarkWriteToParameterProvider(availableParamsToIncerement);
                                // Provide picks the default output parameter from the candidates;
                                // null, for example when no candidate exists, ends the flow.
                                var defaultOutputParameter = markParameterDataProvider.Provide();
                                if (defaultOutputParameter != null)
                                {
                                    if (byConfigParam != null)
                                    {
                                        // The entry only had to be present while Provide chose the
                                        // default; the list the dialog later reads through the
                                        // provider no longer holds it.
                                        markParameterDataProvider.AvailableItems.RemoveAll(x => x.Value.Equals(byConfigParam)); // aby nebol dva-krat
                                    }

                                    // Every collected parameter can be a sort key. The calculated
                                    // sort-mark number goes first and is the only part built with
                                    // true as the second argument.
                                    var availableSortingParameters = new List<DisplayModel<NumberingPart<ParameterData>>>(parameters.Select(x => new DisplayModel<NumberingPart<ParameterData>>(x.ParameterGUID, x.NameSource, new NumberingPart<ParameterData>(x))));
                                    var aditionalSortingParameter = AdditionalCalculatedParameterDataUtils.ConstructSortMarkNumberParameterData();
                                    availableSortingParameters.Insert(0, new DisplayModel<NumberingPart<ParameterData>>(aditionalSortingParameter.ParameterGUID, aditionalSortingParameter.NameSource, new NumberingPart<ParameterData>(aditionalSortingParameter, true)));
                                    // A fresh aggregator shared only by the repository manager and
                                    // the view model, so the dialog's configuration events stay
                                    // apart from _eventAggregator, which here only carries the
                                    // library reload.
                                    IEventAggregator ea = new EventAggregator();
                                    var configurationsRepositoryManager = SBSortMarkConfiguration.ConstructRepositoryManager(bic.ToString(), ea, defaultOutputParameter);
                                    var v = new SortMarkMainView(true);
                                    v.Title = SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements"); ;
                                    // The filters offered in the dialog come from the same
                                    // parameters, and the same list is passed to RenumberElements,
                                    // so marks are computed with the filters the user saw.
                                    var siteOrFamilyIsTypeByDataProvider = new AvailableTypeFiltersByParameterDataProvider(_docH);
                                    var availableFilters = siteOrFamilyIsTypeByDataProvider.Provide(parameters);

                                    var vm = new SortMarkMainViewModel(_docH, configurationsRepositoryManager, ea, selectedCategory, defaultOutputParameter, availableOutputParameters, availableSortingParameters, markParameterDataProvider, availableFilters);
                                    // Lets the view model close the window, which ends ShowDialog.
                                    vm.Close += v.CloseView;
                                    v.DataContext = vm;

                                    // ShowDialog returns a nullable bool; GetValueOrDefault treats
                                    // null like a cancel.
                                    if (v.ShowDialog().GetValueOrDefault())
                                    {
                                        var markingConfig = vm.CurrentConfig;
                                        if (markingConfig != null)
                                        {
                                            // Marks are computed for the whole family list in
                                            // memory before any file is opened.
                                            var calculateMarksResult = _elementRenumberer.RenumberElements(markingConfig, elements, availableFilters);
                                            // When the renumberer returns null, the ?. yields a
                                            // null bool?, negating it stays null, and ?? false
                                            // turns that into false, so nothing is written. Only a
                                            // non-empty MarkedItems list goes on.
                                            if (!calculateMarksResult?.MarkedItems.IsNullOrEmptyIList() ?? false)
                                            {
                                                // Writing, the library update, the reload event and
                                                // the report all run inside this callback in that
                                                // order, and result is assigned here.
                                                _taskExecutor.Execute(() =>
                                                {
                                                    var numberingFamiliesResult = WriteCalculatedMarks(markingConfig.MarkParameter, calculateMarksResult);
                                                    result = numberingFamiliesResult.AnyValid();

                                                    if (result)
                                                    {
                                                        // Only families with at least one written type are
                                                        // re-read; a family whose types all failed keeps its
                                                        // old library entry.
                                                        UpdateFamiliesInLibrary(libRepository, lib, numberingFamiliesResult.RenumberedFamilies.FindAll(x => x.RenumberedTypes.Any(t => t.Success)));
                                                        // Tells listeners to reload the library, only after
                                                        // UpdateFamiliesInLibrary has had the chance to save
                                                        // it.
                                                        _eventAggregator.GetEvent<ReloadCurrentLibraryChangedEvent>().Publish();
                                                    }
                                                    // Hides progress before the report opens. This also
                                                    // covers a cancelled write, whose early return skips
                                                    // the hide at the end of WriteCalculatedMarks.
                                                    _progressDialogService.Hide();
                                                    ShowReport(selectedCategory.Name, markingConfig.MarkParameter, numberingFamiliesResult);
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached on every path, including dialogs closed early and swallowed exceptions, so
            // the progress dialog never stays shown.
            _progressDialogService.Hide();
            return result;
        }

        /// <summary>
        /// Writes the computed marks file by file and returns one FamilyNumberingResult per
        /// processed family path. Example: five marked types spread over two .rfa files give count
        /// 2 and progress comments "1/2 &lt;path&gt;" and "2/2 &lt;path&gt;". A cancel stops before
        /// the next family and returns what was gathered so far.
        /// </summary>
        private NumberingResult WriteCalculatedMarks(ParameterData markParameter, ElementRenumbererResult<ElementAndCalculatedNumber<oType>> calculatedMarksResult)
        {
            var numberingResult = new NumberingResult();
            try
            {
                // Grouping by Family.Path lets each file be opened, saved and closed once, however
                // many of its types got marks.
                var families = calculatedMarksResult.MarkedItems.GroupBy(x => x.Element.Family.Path);
                int index = 0;
                var count = families.Count();

                _progressDialogService.Show(SmartBrowserMui.GetString("labelNumberingElements", "Numbering Elements"), true);
                _progressDialogService.ProgressInit(count);
                _progressDialogService.ShowCancelButton();

                foreach (var family in families)
                {
                    // All items in a group share the path, so the first one's Family stands for
                    // the whole group.
                    var numberingFamily = new FamilyNumberingResult() { Family = family.FirstOrDefault()?.Element?.Family};
                    // Checked before the file is touched; the family in hand is not added to the
                    // result when the user cancels.
                    if (_progressDialogService.WasTerminatedByUser())
                    {
                        // This early return skips the Hide at the end of this method; the caller
                        // hides the dialog.
                        return numberingResult;
                    }

                    var fileName = family.Key;
                    //----------------------------------- soubor existuje?
                    _progressDialogService.SetComment($"{++index}/{count} {fileName}");
                    // The file's read-only attribute is cleared before opening so the document can
                    // be saved back. If either call fails, the family gets the not-found message.
                    if (InputOutputUtilities.FileExists(fileName) && InputOutputUtilities.RemoveReadOnlyAtribute(fileName))
                    {
                        Transaction transaction = null;
                        Document familyDocument = null;
                        try
                        {
                            var famDocProviderResult = _familyRfaDocumentProvider.Open(fileName);
                            // A non-blank error message means the open failed. Nulling the result
                            // skips the edit, and the family keeps only that message.
                            if (!string.IsNullOrWhiteSpace(famDocProviderResult.ErrorMessage))
                            {
                                numberingFamily.RenumberingMessage = famDocProviderResult.ErrorMessage;
                                famDocProviderResult = null;
                            }

                            if (famDocProviderResult is not null)
                            {
                                familyDocument = famDocProviderResult.Doc;
                                // Started before SetMarkValue, whose SubTransaction can only run
                                // inside a started transaction.
                                transaction = new Transaction(familyDocument);
                                transaction.Start(CurrentComponent.Component.DisplayName);
                                numberingFamily.RenumberedTypes = SetMarkValue(familyDocument, markParameter, family.ToList());

                                // Commits and saves only when at least one type got its mark. A
                                // family where nothing was set is rolled back and closed unsaved,
                                // so its file stays as it was on disk.
                                if (numberingFamily.RenumberedTypes.Any(x => x.Success))
                                {
                                    // Guards Commit so it is only called on a transaction that is
                                    // still started.
                                    if (transaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        transaction.Commit();
                                    }
                                    // Saving before the type catalog step keeps the marks on disk
                                    // even if the catalog step then fails or is rolled back.
                                    familyDocument.Save();


                                    try
                                    {
                                        bool isTypeCatalogExported = false;
                                        // Only families opened with type catalog info regenerate
                                        // their catalog; the same Transaction object is started a
                                        // second time after its first commit.
                                        if (famDocProviderResult.TypeCatalogInfo is not null)
                                        {
                                            transaction.Start(CurrentComponent.Component.DisplayName);
                                            var catalogInfo = EvriTra.ElementUtils.TypeCatalogUtilities.TypeCatalogInfo.GenerateTypeCatalog(familyDocument);
                                            // All three steps must succeed: generate the catalog,
                                            // add the catalog type while removing all other types,
                                            // and export. Otherwise the rollback undoes the type
                                            // removal. Even after a commit, these changes come
                                            // after the save and are dropped by Close(false).
                                            if (catalogInfo is not null && catalogInfo.AddTypeCatalogTypeAndRemoveAllOtherTypes() && catalogInfo.Export())
                                            {
                                                isTypeCatalogExported = true;
                                                transaction.Commit();
                                            }
                                            else
                                            {
                                                transaction.RollBack();
                                            }
                                        }

                                        // The condition reduces to "no catalog was exported",
                                        // either because the family has no catalog or because
                                        // export failed.
                                        if (famDocProviderResult.TypeCatalogInfo is null || (famDocProviderResult.TypeCatalogInfo is not null && !isTypeCatalogExported))
                                        {
                                            // A .txt beside the .rfa with the same base name is
                                            // renamed with a timestamp rather than left in place,
                                            // for example Door.txt becomes Door.<timestamp>.txt.
                                            if (InputOutputUtilities.FileExists(Path.ChangeExtension(fileName, ".txt")))
                                            {
                                                // move type catalog checkpoint - file -> nutne aby sa zachovalo pretoize tam su posledne hodnoty
                                                InputOutputUtilities.MoveFile(Path.ChangeExtension(fileName, ".txt"), Path.ChangeExtension(fileName, "." + EvriTra.Revit.SmartBrowser.CgTraderWeb.Functions.GetTimestampWithHoursAndMinutes(DateTime.Now, true) + ".txt"));
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // The marks are saved; a failed catalog leaves no change open.
                                        if (transaction.GetStatus() == TransactionStatus.Started)
                                        {
                                            transaction.RollBack();
                                        }
                                    }
                                    // The document is closed without a second save, since it was
                                    // saved above, once the type catalog was written from it.
                                    familyDocument.Close(false);
                                }
                                else
                                {
                                    // No type received a mark, so the open edit is undone before
                                    // closing without saving.
                                    if (transaction.GetStatus() == TransactionStatus.Started)
                                    {
                                        transaction.RollBack();
                                    }
                                    familyDocument.Close(false);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // Cleanup runs only when a document was opened. Rollback and close
                            // each have their own try, so a failing rollback still lets the
                            // document close; the exception text becomes the family's message.
                            if (familyDocument is not null)
                            {
                                try
                                {
                                    if (transaction != null && transaction.GetStatus() is TransactionStatus.Started)
                                    {
                                        transaction.RollBack();
                                    }
                                }
                                catch { }

                                try
                                {
                                    familyDocument.Close(false);
                                }
                                catch { }
                            }
                            numberingFamily.RenumberingMessage = ex.Message;
                        }
                    }
                    else
                    {
                        // The not-found message is formatted with the family's file path.
                        numberingFamily.RenumberingMessage = string.Format(SmartBrowserMui.GetString("messageNotFoundFile"), fileName);
                    }
                    // Every processed family is added, failed ones included, so the report can
                    // list them.
                    numberingResult.RenumberedFamilies.Add(numberingFamily);
                    _progressDialogService.ProgressNext();
                }
            }
            catch (Exception)
            {
            }
            _progressDialogService.Hide();
           
            return numberingResult;
        }

        /// <summary>
        /// Matches each family type in the open document to a computed mark by type name and sets
        /// the mark on it through FamilyManager. It returns one result per type, plus one not-found
        /// result for each computed entry no type matched. A family without types gets a new type
        /// and a single result. The caller must have a Transaction started.
        /// </summary>
        private List<TypeNumberingResult> SetMarkValue(Document familyDocument, ParameterData markParameter, List<ElementAndCalculatedNumber<oType>> typesWithResult)
        {
            var results = new List<TypeNumberingResult>();
            // The title without ".rfa" names blank-named types and any type created below.
            var familyName = familyDocument.Title.Replace(".rfa", string.Empty);
            var t = new SubTransaction(familyDocument);
            try
            {
                t.Start();
                FamilyManager familyManager = familyDocument.FamilyManager;
                FamilyTypeSet familyTypes = familyManager.Types;
                if (familyTypes.Size > 0)
                {
                    #region caching
                    // The loop below makes each type current in turn, so the type that was current
                    // beforehand is kept here and restored after the loop.
                    FamilyType prevFamilyType = null;
                    try
                    {
                        // moze hadzat vynimku ak je to peapk a este nie je naplnene
                        prevFamilyType = familyManager.CurrentType;
                    }
                    catch { }

                    #endregion

                    foreach (FamilyType currentType in familyTypes)
                    {
                        var currentTypeName = "";
                        var result = new TypeNumberingResult();
                        try
                        {
                            // FamilyManager.Set writes only to the current type, so each type must
                            // be made current before its mark is set.
                            familyManager.CurrentType = currentType;
                            currentTypeName = currentType.Name;
                            // A blank type name falls back to the family name, so a file Chair.rfa
                            // with one unnamed type is matched against a computed entry named
                            // Chair.
                            if (string.IsNullOrWhiteSpace(currentTypeName.Trim()))
                            {
                                currentTypeName = familyName;
                            }
                            // Every computed entry is compared; if two entries share a name, the
                            // later one's Set and outcome overwrite the earlier.
                            foreach (var currentElementInfo in typesWithResult)
                            {
                                if (currentElementInfo is not null
                                        && currentElementInfo.Element.Name == currentTypeName)
                                {
                                    result.Type = currentElementInfo.Element;
                                    FamilyParameter familyParameter = familyManager.GetParameter(markParameter);
                                    // A null parameter means the family lacks it, which gives the
                                    // parameter-not-found message below.
                                    if (familyParameter is not null)
                                    {
                                        try
                                        {
                                            familyManager.Set(familyParameter, currentElementInfo.CalculatedMark);
                                            result.Success = true;
                                            // Moves to the next computed entry, skipping the
                                            // not-found message.
                                            continue;
                                        }
                                        catch (Exception ex)
                                        {
                                            result.RenumberingMessage = ex.Message;
                                            continue;
                                        }                                        
                                    }
                                    result.RenumberingMessage = string.Format(SmartBrowserMui.GetString("messageParameterNotFound"), markParameter.ParameterName);      
                                }
                            }
                        }
                        catch (Exception ex)
                        { 
                            result.RenumberingMessage = ex.Message;
                        }
                        // A named type with no computed entry gets a placeholder oType and a
                        // type-not-found message. A blank-named type with no match gets no result
                        // at all, because currentType.Name is tested here and not the substituted
                        // name.
                        if (result.Type is null && !string.IsNullOrWhiteSpace(currentType.Name?.Trim()))
                        {
                            result.Type = new oType() {Name = currentTypeName};
                            result.RenumberingMessage = string.Format(SmartBrowserMui.GetString("messageFamilyTypeNotFound"), currentTypeName);
                        }
                        // After the step above, every added result has a non-null Type, which the
                        // name lookup in the next loop relies on.
                        if (result.Type is not null || !string.IsNullOrWhiteSpace(currentType.Name?.Trim()))
                        {
                            results.Add(result);
                        }
                    }

                    // Works the other way round: an entry whose type name no result carries, for
                    // example a mark computed for "Type B" in a file holding only "Type A", is
                    // reported as not found.
                    foreach (var type in typesWithResult)
                    {
                        if (!results.Any(x => x.Type.Name == type.Element.Name))
                        {
                            var tnr = new TypeNumberingResult();
                            tnr.Type=type.Element;
                            tnr.RenumberingMessage = string.Format(SmartBrowserMui.GetString("messageFamilyTypeNotFound"), type.Element.Name);
                            results.Add(tnr); 
                        }
                    }

                    #region recovery from cache
                    try
                    {
                        // Restores the type that was current before the loop, when one could be
                        // read; a failure here is ignored.
                        if (prevFamilyType is not null)
                        {
                            familyManager.CurrentType = prevFamilyType;
                        }
                    }
                    catch { }
                    #endregion

                }
                else
                {
                    // With no types in the family, one type named after the family is created and
                    // every computed entry writes into it. All of them share this single result,
                    // whose Type ends as the last entry.
                    var result = new TypeNumberingResult();
                   
                    try
                    {
                        FamilyType newFamilyType = familyManager.NewType(familyName);
                        familyManager.CurrentType = newFamilyType;
                        // Example with two entries where the first Set succeeds: Success becomes
                        // true, the second entry's Set runs too, and the fallback is skipped
                        // because Success is already true.
                        foreach (var currentElementInfo in typesWithResult)
                        {
                            result.Type = currentElementInfo.Element;                            
                            FamilyParameter familyParameter = familyManager.GetParameter(markParameter);
                            if (familyParameter is not null)
                            {
                                try
                                {
                                    familyManager.Set(familyParameter, currentElementInfo.CalculatedMark);
                                    result.Success = true;
                                }
                                catch (Exception ex)
                                {
                                    result.RenumberingMessage = ex.Message;
                                }
                            }
                            // Falls back to the family's own parameters when FamilyManager has no
                            // such parameter or its Set threw: first by built-in id, then by name.
                            if (!result.Success)
                            {
                                Parameter fp = null;

                                // -1 is Revit's INVALID BuiltInParameter value, which has no
                                // built-in parameter to look up.
                                if ((int)markParameter.BuiltInParam != -1)
                                {
                                    fp = familyDocument.OwnerFamily.GetParameter(markParameter.BuiltInParam);
                                } 
                                
                                if (fp is null)
                                {
                                    fp = familyDocument.OwnerFamily.GetParameter(markParameter.ParameterName);
                                }

                                if (fp is not null)
                                {
                                    try
                                    {
                                        fp.Set(currentElementInfo.CalculatedMark);
                                        result.Success = true;
                                        continue;
                                    }
                                    catch (Exception ex)
                                    {
                                        result.RenumberingMessage = ex.Message;
                                        continue;
                                    }
                                }
                                result.RenumberingMessage = string.Format(SmartBrowserMui.GetString("messageParameterNotFound"), markParameter.ParameterName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        result.RenumberingMessage = ex.Message;
                    }
                    results.Add(result);

                }
                // This only commits the SubTransaction; the caller still has to commit the outer
                // transaction before the changes count.
                t.Commit();            
            }
            catch (Exception ex)
            {
                // Logs the error with the family name and rolls back if the SubTransaction is
                // still started. Results gathered before the error are still returned.
                try
                {
                    LoggingUtilities.WriteToLogFile(String.Format(Localization.GetString("messageUnexpecterErrorOccurred"), familyName, "", ex.Message));
                }
                catch { }
                if (t.GetStatus() == TransactionStatus.Started)
                {
                    t.RollBack();
                }
            }
            // Disposed on every path, after either a commit or a rollback.
            t.Dispose();
            return results;
        }

        /// <summary>
        /// Rebuilds the library entries of the given families from their saved files, keeps each
        /// entry's folder placement, and saves the repository once at the end if any entry was
        /// replaced. Errors on one family skip only that family.
        /// </summary>
        private void UpdateFamiliesInLibrary(IRepository<Families> libRepository, Families lib, List<FamilyNumberingResult> markedFamilies)
        {
            try
            {
                _progressDialogService.Show(SmartBrowserMui.GetString("messageReadingData"), true);
                int index = 0;
                int count = markedFamilies.Count;
                _progressDialogService.ProgressInit(count);
                var familyUtility = new FamilyUtility(_docH.UiApp);
                var changed = false;
                foreach (var markedFamily in markedFamilies)
                {
                    // Advanced before the work, so the bar moves when each family starts, not when
                    // it ends.
                    _progressDialogService.ProgressNext();
                    _progressDialogService.SetComment($"{++index}/{count} {markedFamily.Family.Path}");
                    try
                    {
                        bool error = false;
                        // Re-analyses the saved file, passing the entry's existing preview paths.
                        // A set error flag or a null result leaves the old entry unchanged.
                        var lf = familyUtility.AnalizeFamily(markedFamily.Family.Path, ref error, false, null, true, markedFamily.Family.PNGPath, markedFamily.Family.DWFXPath, false, false, true);
                        if (!error && lf is not null)
                        {
                            // Found by path; a family no longer in the library is skipped.
                            var index2 = lib.Family.FindIndex(x => x.Path == markedFamily.Family.Path);
                            if (index2 > -1)
                            {
                                // Folder fields are copied from the old entry so the family stays
                                // in the same library folder. The modified date is taken from the
                                // file's write time after the save.
                                lf.RootFolder = lib.Family[index2].RootFolder;
                                lf.ParentFolderName = lib.Family[index2].ParentFolderName;
                                lf.FolderName = lib.Family[index2].FolderName;
                                lf.DateModified = InputOutputUtilities.GetLastWriteTime(markedFamily.Family.Path).ToString();
                                lf.XMLVersion = SBGlobalConstants.XML_Version;
                                changed = true;
                                lib.Family[index2] = lf;
                            }
                        }
                    }

                    catch
                    { }
                   
                }

                // The repository is written once, and only when at least one entry was replaced.
                if (changed)
                {
                    libRepository.Save(lib);        
                }                
            }
            catch { }
            _progressDialogService.Hide();
        }

        private void ShowReport(string categoryName, ParameterData markParameter, NumberingResult numberingFamiliesResult)
        {
            // Shows a plain OK dialog, with the family count, category name and parameter name,
            // only when every type of every family succeeded. Otherwise it opens a row-per-problem
            // report.
            if (numberingFamiliesResult.RenumberedFamilies.All(x => x.RenumberedTypes.All(t=>t.Success)))
            {
                _messageDialogService.ShowOkDialog(SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements"), string.Format(SmartBrowserMui.GetString("messageElementsOfCategoryRenumbered"), numberingFamiliesResult.RenumberedFamilies.Count, categoryName, markParameter.ParameterName));
            }
            else
            {
                // Families that IsValid rejects make the error count in the summary below.
                var famiraesWithError = numberingFamiliesResult.RenumberedFamilies.FindAll(x => !x.IsValid());

                var inf = new List<SimpleReportItemViewModel>();

                foreach (var item in numberingFamiliesResult.RenumberedFamilies)
                {
                    // A family gets a row for its own message when it has one, plus one row per
                    // failed type that has a Type. Each row is keyed by "family name - path".
                    if (!string.IsNullOrWhiteSpace(item.RenumberingMessage) || !item.IsValid())
                    {
                        var p = item.Family.FamilyName + " - " + item.Family.Path;
                        if (!string.IsNullOrWhiteSpace(item.RenumberingMessage))
                        {
                            inf.Add(new SimpleReportItemViewModel(p, item.Family.FamilyName, item.RenumberingMessage));
                        }
                        if (!item.IsValid())
                        {
                            foreach (var type in item.RenumberedTypes)
                            {
                                if (!type.Success && type.Type is not null)
                                {
                                    inf.Add(new SimpleReportItemViewModel(p, type.Type.Name, type.RenumberingMessage));
                                }
                            }
                        }
                    }
                }

                var v = new ProcessedElementsWithWarningsReportView() { Title = SmartBrowserMui.GetString("labelSortAndMarkElements", "Sort and Mark Elements")  };
                // The summary counts are all families, all minus the invalid ones, and the invalid
                // ones; for example, 10 families with 3 invalid give 10, 7 and 3.
                var vm = new ProcessedElementsWithWarningsReportViewModel(SmartBrowserMui.GetString("labelFamiliesRenumberingResult", "Families renumbering result"), null, null, null, numberingFamiliesResult.RenumberedFamilies.Count
                    , numberingFamiliesResult.RenumberedFamilies.Count - famiraesWithError.Count, famiraesWithError.Count, SmartBrowserMui.GetString("comboBoxItemSearchFamilyName", "Family Name"), inf);
                v.DataContext = vm;
                v.ShowDialog();
            }
        }
    }
}
