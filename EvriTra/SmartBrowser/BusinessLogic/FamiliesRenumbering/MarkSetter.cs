/*
 * Writes computed marks into the mark-parameter column of a WinForms DataGridView.
 * WriteCalculatedMarks groups the marked types by family path and steps a cancellable progress
 * dialog once per family. For each type it finds the grid row whose oType cell has the same name
 * and sets that row's mark cell. Outcomes are collected per family and per type, and
 * NumberingResult.AnyValid tells whether any cell was written.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    public class MarkSetter : IMarkSetter
    {
        /// <summary>
        /// Must be set before WriteCalculatedMarks; while it is null, that method returns an empty
        /// result without touching anything.
        /// </summary>
        System.Windows.Forms.DataGridView _dataGridView;
        public System.Windows.Forms.DataGridView DataGridView
        {
            get => _dataGridView;
            set => _dataGridView = value;
        }

        CommonControls.UI.Progress.IProgressReportService _progressDialogService;
        public CommonControls.UI.Progress.IProgressReportService ProgressDialogService
        {
            get => _progressDialogService;
            set => _progressDialogService = value;
        }

        public NumberingResult WriteCalculatedMarks(ParameterData markParameter, ElementRenumbererResult<ElementAndCalculatedNumber<oType>> calculatedMarksResult)
        {
            NumberingResult results = new NumberingResult();

            if (_dataGridView == null)
            {
                return results;
            }


            // A default progress service is created on first use and kept for later calls.
            if (_progressDialogService == null)
            {
                _progressDialogService = new CommonControls.UI.Progress.ProgressDialogService();
            }

            try
            {
                // Types with no family or a null path all fall into one group keyed by "".
                var itemsGroupedByRevitFamily = calculatedMarksResult.MarkedItems.GroupBy(x => x.Element.Family?.Path ?? "");
                int nr = 0, count = itemsGroupedByRevitFamily.Count();
                _progressDialogService.Show(Mui.SmartBrowserMui.GetString("labelNumberingElements", "Numbering Elements"), true);
                _progressDialogService.ProgressInit(count);

                _progressDialogService.ShowCancelButton();

                foreach (var revitFamilyGroup in itemsGroupedByRevitFamily)
                {
                    FamilyNumberingResult eachFamilyResult = new FamilyNumberingResult() { Family = revitFamilyGroup.FirstOrDefault()?.Element?.Family };

                    // Cancellation is checked before each family and returns only the families
                    // already finished.
                    if (_progressDialogService.WasTerminatedByUser())
                    {
                        return results;
                    }

                    _progressDialogService.SetComment($"{++nr}/{count}");

                    try
                    {
                        // The per-type list returned here fills RenumberedTypes on the family result.
                        eachFamilyResult.RenumberedTypes = SetMarkValue(markParameter, revitFamilyGroup.ToList());
                    }
                    catch (Exception exc)
                    {
                        // A failure here leaves RenumberedTypes unset for this family and records
                        // the message instead.
                        eachFamilyResult.RenumberingMessage = exc.Message;
                    }

                    results.RenumberedFamilies.Add(eachFamilyResult);
                    _progressDialogService.ProgressNext();
                }
            }
            catch (Exception)
            {
            }

            // Reached after the loop completes or after the outer catch.
            _progressDialogService.Hide();

            return results;
        }

        /// <summary>
        /// Returns one result per input type. Success stays false when no row matches the type's
        /// name. When several rows share that name, only the first row is written.
        /// </summary>
        List<TypeNumberingResult> SetMarkValue(ParameterData markParameter, List<ElementAndCalculatedNumber<oType>> typesWithResult)
        {
            List<TypeNumberingResult> results = new System.Collections.Generic.List<TypeNumberingResult>();

            try
            {
                foreach (var type in typesWithResult)
                {
                    string typeName = type.Element.Name;

                    TypeNumberingResult renumberingResult = new TypeNumberingResult() { Type = type.Element };
                    try
                    {
                        // Scans all rows for every type, so the cost grows with rows times types;
                        // a row whose cell is not an oType throws and is recorded on this type's
                        // result.
                        var dataGridRow = _dataGridView.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Where(w => ((oType)w.Cells[Revit.SmartBrowser.SBGlobalConstants.ColumnName_AGAoType].Value).Name.Equals(typeName)).FirstOrDefault();
                        if (dataGridRow != null)
                        {
                            dataGridRow.Cells[markParameter.ParameterName].Value = type.CalculatedMark;
                            renumberingResult.Success = true;
                        }
                    }
                    catch (Exception exc)
                    {
                        // The error is kept on this type's result.
                        renumberingResult.RenumberingMessage = exc.Message;
                    }

                    results.Add(renumberingResult);
                }
            }
            catch (Exception exc)
            {
                try
                {
                    // Failures outside the per-type handler are only logged, and the results
                    // gathered so far are returned.
                    Revit.SmartBrowser.LoggerUtilities.LoggingUtilities.WriteToLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), "", "", exc.Message));
                }
                catch { }
            }

            return results;
        }
    }

    public class NumberingResult
    {
        public List<FamilyNumberingResult> RenumberedFamilies { get; set; } = new List<FamilyNumberingResult>();

        public bool AnyValid()
        {
            // True once at least one type in any family was written to the grid.
            return RenumberedFamilies.Any(x => x.RenumberedTypes.Any(t => t.Success));
        }
    }
}
