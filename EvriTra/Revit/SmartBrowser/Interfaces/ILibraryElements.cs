/*
 * Contract for renumbering library elements by a sort-mark parameter, with the document, message
 * dialog and progress reporter supplied through settable properties.
 */
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.Interfaces
{
    public interface ILibraryElements
    {
        DocumentContainer DocH { get; set; }
        IMessageDialogService MessageDialogService { get; set; }
        IProgressReportService ProgressDialogService { get; set; }

        /// <summary>
        /// Runs asynchronously, and the returned Task stands for the whole renumbering of the given
        /// family type through the grid.
        /// </summary>
        Task RenumberLibraryElements(ParameterData sortMarkParameter, FamilyTypeInfo familyTypeInfo, DataGridView dataGridView);
    }
}
