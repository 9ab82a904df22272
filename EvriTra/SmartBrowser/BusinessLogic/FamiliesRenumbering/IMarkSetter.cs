/*
 * Contract for writing calculated element numbers into a mark parameter and returning a
 * NumberingResult, with a progress service for reporting and a Windows Forms grid exposed
 * alongside.
 */
using EvriTra.CommonControls.UI.Progress;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Windows.Forms;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    public interface IMarkSetter
    {
        DataGridView DataGridView { get; set; }

        IProgressReportService ProgressDialogService { get; set; }

        NumberingResult WriteCalculatedMarks(ParameterData markParameter, ElementRenumbererResult<ElementAndCalculatedNumber<oType>> calculatedMarksResult);
    }
}
