/*
 * Contract for producing a DataTable from a WinForms DataGridView, with the grid as its only
 * input.
 */
using EvriTra.Revit.SmartBrowser.Interfaces;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Data;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.Interfaces
{
    public interface IDataConverter
    {
        DataTable GetData(DataGridView dataGridView);
    }
}
