/*
 * Handles four grid menu actions: marking selected family types for deletion, renaming a type by
 * hand, renaming types from parameter values picked in a naming form, and renaming a family. The
 * handlers look up families in UserFamilies by the grid row's full path and change the in-memory
 * status objects (action plus old-name lists). They then refresh grid rows through
 * DataManager.UpdateDataTableEntries. When something changed, they copy the XML information with
 * XMLInformationUtils.DublicateXMLInformation, append a timestamped description to the copy and
 * pass it to ReininBrowserData. The steps field decides whether that description is emptied first,
 * and outcomes go to Ga4Helper as success or failure events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvriTra.CommonControls.UI.GetValueViews;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.Revit.Extentions.Common;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.CgTraderWeb;
using EvriTra.Revit.SmartBrowser.Forms;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Autodesk.Revit.DB;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using EvriTra.Revit.SmartBrowser.Forms.NamingConfiguration;
using EvriTra.Revit.SmartBrowser.Common;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class SB_BidBrowser2 : BidBrowserModify2
    {
        /// <summary>
        /// Source of the XmlInformation that the handlers copy. The handlers never edit it
        /// directly: each builds its description on a copy and hands that copy to
        /// ReininBrowserData.
        /// </summary>
        private XMLController _xmlController;
        private System.Windows.Forms.ToolStripMenuItem menuItemRenameFamilyName;
        private System.Windows.Forms.ToolStripMenuItem menuItemRenameTypeName;
        /// <summary>
        /// Only read in this file. When it is zero, a handler empties the copied
        /// ModificationDescription before appending its entry, so that change starts a fresh
        /// description instead of extending the previous text.
        /// </summary>
        public int steps;
        /// <summary>
        /// Passed by ref, together with _dataTable, to DataManager.UpdateDataTableEntries after
        /// each family changes, so that call can update the set of grid row keys.
        /// </summary>
        private HashSet<string> _currentDataGridRows;

        /// <summary>
        /// Groups the selected rows by family path and skips families where every type is selected.
        /// The remaining matching types are kept in the family and only marked DeleteType.
        /// </summary>
        private void menuItemDeleteType_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A null or empty selection skips all the work below, shows no message and still
                // sends the success event.
                List<System.Windows.Forms.DataGridViewRow> rows = GetSelectedRows();
                if (rows != null && rows.Count > 0)
                {
                    // Both dictionaries are keyed by family path. typesForDelete gathers the
                    // selected type names per family, and familyForDelete keeps the first matching
                    // oFamily so its type count can be compared with the number selected.
                    Dictionary<string, List<string>> typesForDelete = new Dictionary<string, List<String>>();
                    Dictionary<string, oFamily> familyForDelete = new Dictionary<string, oFamily>();
                    foreach (var row in rows)
                    {
                        // A row whose path or type-info cell is missing, or holds another type,
                        // throws inside this try; the empty catch drops only that row and the loop
                        // goes on.
                        try
                        {
                            var family = UserFamilies.Family.Where(f => f.Path.Equals(row.Cells[SBGlobalConstants.ColumnName_FullPath].Value.ToString()));
                            if (family != null && family.Count() > 0)
                            {
                                var aFamily = family.First();
                                if (!familyForDelete.ContainsKey(aFamily.Path))
                                {
                                    familyForDelete.Add(aFamily.Path, aFamily);
                                    typesForDelete.Add(aFamily.Path, new List<string>());
                                }
                                // The type name is read from the FamilyTypeInfo object in the AGA
                                // current type info column, not from the plain type-name column.
                                typesForDelete[aFamily.Path].Add(((FamilyTypeInfo)row.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value).typeName);
                            }
                        }
                        catch { }
                    }
                    // checkIfTypeCanBeDeleted turns true once any selected name matches a type of
                    // a family that is not fully selected. deletedTypes collects "Family -> Type"
                    // labels, each only once, for the log text.
                    bool showMessageAllTypes = false;
                    bool checkIfTypeCanBeDeleted = false;
                    List<string> deletedTypes = new List<string>();
                    foreach (var typesForDelete1 in typesForDelete)
                    {
                        // Example: a family with 3 types and all 3 selected gives 3 == 3, so it is
                        // skipped and the prompt is considered; with 2 of the 3 selected, those 2
                        // go on to the matching below.
                        if (typesForDelete1.Value.Count == familyForDelete[typesForDelete1.Key].Types.Count)
                        {
                            // The prompt appears at most once per click. Answering Yes sets
                            // showMessageAllTypes, which stops later prompts and also stops every
                            // family from being marked DeleteType in this click. The log entry is
                            // still written.
                            if (!showMessageAllTypes)
                            {
                                if (MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageCanNotDeleteAllTypes"), familyForDelete[typesForDelete1.Key].FamilyName),
                                                    CurrentComponent.Component.DisplayName, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
                                {
                                    showMessageAllTypes = true;
                                }
                            }
                            // A fully selected family never adds labels to deletedTypes and never
                            // sets checkIfTypeCanBeDeleted, whatever the answer to the prompt.
                            continue;
                        }
                        // This first pass only builds the log labels. Statuses are changed in the
                        // second pass, after the description text has been prepared.
                        var family = UserFamilies.Family.Where(f => f.Path.Equals(typesForDelete1.Key));
                        if (family != null && family.Count() > 0)
                        {
                            var aFamily = family.First();
                            foreach (var t in typesForDelete1.Value)
                            {
                                var type = aFamily.Types;
                                foreach (var d in type)
                                {
                                    if (d.Name.Equals(t))
                                    {
                                        var del = aFamily.FamilyName + " -> " + d.Name;
                                        if (!deletedTypes.Contains(del))
                                            deletedTypes.Add(del);
                                        if (!checkIfTypeCanBeDeleted)
                                            checkIfTypeCanBeDeleted = true;
                                    }
                                }
                            }
                        }
                    }
                    // If no selected family qualified, for example because every selected family
                    // had all its types selected, only the messageNoTypeWasSetAsDeleted notice is
                    // shown and the XML information is not touched.
                    if (checkIfTypeCanBeDeleted)
                    {
                        XmlInformation xmlInfo = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation);
                        string deletedTypesText = string.Empty;
                        // Joins the labels with newlines and no trailing newline, e.g. ["Door ->
                        // A", "Door -> B"] becomes "Door -> A\nDoor -> B".
                        for (int i = 0; i < deletedTypes.Count; i++)
                        {
                            if (i != deletedTypes.Count - 1)
                                deletedTypesText += deletedTypes[i] + "\n";
                            else deletedTypesText += deletedTypes[i];
                        }
                        string des = string.Format(Ac.Mui.Localization.GetString("messageDeletedTypes"), CgTraderWeb.Functions.GetTimestampWithHoursAndMinutes(System.DateTime.Now, false), deletedTypesText);
                        if (steps == 0)
                        {
                            xmlInfo.ModificationDescription = string.Empty;
                        }
                        // Entries are separated by a blank line, so even a freshly emptied
                        // description begins with two newlines.
                        xmlInfo.ModificationDescription += "\n\n" + des;
                        foreach (var typesForDelete1 in typesForDelete)
                        {
                            // The second pass repeats the not-all-types test and also checks the
                            // Yes answer. When showMessageAllTypes is true, no type is marked and
                            // no grid row is refreshed, yet ReininBrowserData below is still
                            // called with the new description.
                            if (typesForDelete1.Value.Count != familyForDelete[typesForDelete1.Key].Types.Count && !showMessageAllTypes)
                            {
                                var family = UserFamilies.Family.Where(f => f.Path.Equals(typesForDelete1.Key));
                                if (family != null && family.Count() > 0)
                                {
                                    var aFamily = family.First();
                                    foreach (var t in typesForDelete1.Value)
                                    {
                                        var type = aFamily.Types;
                                        foreach (var d in type)
                                        {
                                            if (d.Name.Equals(t))
                                            {
                                                // TypeStatus is created on first use. Only its
                                                // action is set here, so any old-name list already
                                                // on it is kept.
                                                if (d.TypeStatus == null)
                                                    d.TypeStatus = new FamilyAndTypeInfo();
                                                d.TypeStatus.action = ActionStatus.DeleteType;
                                            }
                                        }
                                    }
                                    // Refreshes the grid once per family, after all of its
                                    // selected types are marked.
                                    DataManager.UpdateDataTableEntries(ref _dataTable, aFamily, _docH.Doc, UserFamilies, ref _currentDataGridRows);
                                }
                            }
                        }

                        // Called once per click, after every qualifying family has been marked and
                        // refreshed, with the copied XML information that holds the new
                        // description.
                        ReininBrowserData(null, xmlInfo, false, true, true);
                    }
                    else
                    {
                        MessageBox.Show(Ac.Mui.Localization.GetString("messageNoTypeWasSetAsDeleted"),
                                                    CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                // Sent whenever the outer try completes, including when nothing was marked. Any
                // exception escaping the per-row try goes to the failed event, and the user sees
                // no message.
                Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormDeleteTypeClick", "None");
            }
            catch
            {
                Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormDeleteTypeClick", "None");
            }
        }

        /// <summary>
        /// Asks for one new type name, pre-filled from the first selected cell's type name, and
        /// applies it to the matching type in the family of every selected row.
        /// </summary>
        private void menuItemRenameTypeName_Click(object sender, System.EventArgs e)
        {
            try
            {
                GetValue GetValue = new GetValue(true);
                GetValue.Title = Ac.Mui.Localization.GetString("menuItemRenameTypeName");
                // With no cell selected, SelectedCells[0] throws and the outer catch sends the
                // failed event.
                GetValue.tbValue.Text = dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_TypeName].Value.ToString();
                GetValue.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                // An entered name that fails CheckForValidName reopens the same dialog with the
                // same text. A valid name is processed once and then the loop breaks; a cancelled
                // dialog breaks at once.
                while (true)
                {
                    if (GetValue.ShowDialog() == true)
                    {
                        if (FamilySymbolUtilities.CheckForValidName(GetValue.tbValue.Text.Trim(), true, Ac.Mui.Localization.GetString("messageEmptyName"), Ac.Mui.Localization.GetString("messageValidSymbols")))
                        {
                            List<System.Windows.Forms.DataGridViewRow> rows = GetSelectedRows();
                            bool renameType = false;
                            XmlInformation xmlInfo = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation);
                            string newTypeNames = string.Empty;
                            bool showFamilyName = false;
                            foreach (var row in rows)
                            {
                                // check starts true for every row. It turns false for a family
                                // whose only type is named like the family, or when the new name
                                // already exists among the family's types; either case leaves that
                                // row unchanged.
                                bool check = true;
                                var family = UserFamilies.Family.Where(f => f.Path.Equals(row.Cells[SBGlobalConstants.ColumnName_FullPath].Value.ToString()));
                                string familyName = string.Empty;
                                if (family != null && family.Count() > 0)
                                {
                                    List<oType> tp = new List<oType>();
                                    // The loop ends with break after its first pass, so only the
                                    // first family with the row's path is examined.
                                    foreach (var aFamily in family)
                                    {
                                        // Example: family "Door" whose single type is also named
                                        // "Door" is skipped for this row without any message.
                                        if (aFamily.Types.Count == 1 && aFamily.Types[0].Name.Equals(aFamily.FamilyName))
                                        {
                                            check = false;
                                            break;
                                        }
                                        foreach (var rt in aFamily.Types)
                                        {
                                            // For the type matching the row's type name, every
                                            // type in the family is compared with the new name.
                                            // Because the list includes that type itself, entering
                                            // its current name also triggers
                                            // messageTypeNameExists.
                                            if (rt.Name.Equals(row.Cells[SBGlobalConstants.ColumnName_TypeName].Value.ToString()))
                                            {
                                                foreach (var t3 in aFamily.Types)
                                                {
                                                    if (t3.Name.Equals(GetValue.tbValue.Text.Trim()))
                                                    {
                                                        MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageTypeNameExists"), aFamily.FamilyName, t3.Name),
                                                                        CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                        check = false;
                                                    }
                                                }
                                                if (check)
                                                {
                                                    // familyName is set once per row. Rows after the
                                                    // first recorded one get a leading newline, so two
                                                    // rows log as "Door : A->B\nWindow : C->B".
                                                    if (string.IsNullOrWhiteSpace(familyName))
                                                    {
                                                        familyName = aFamily.FamilyName;
                                                        if (showFamilyName)
                                                            familyName = "\n" + aFamily.FamilyName;
                                                        showFamilyName = true;
                                                    }
                                                    tp.Add(rt);

                                                }
                                            }
                                        }
                                        break;
                                    }
                                    if (check)
                                    {
                                        // Lines are joined with newlines and no trailing newline
                                        // after the last type of the row.
                                        for (int i = 0; i < tp.Count; i++)
                                        {
                                            if (i != tp.Count - 1)
                                                newTypeNames += familyName + " : " + tp[i].Name + "->" + GetValue.tbValue.Text.Trim() + "\n";
                                            else newTypeNames += familyName + " : " + tp[i].Name + "->" + GetValue.tbValue.Text.Trim();
                                        }
                                        // Like the check loop, this renames only in the first
                                        // family with the row's path, and only types whose name
                                        // equals the row's type name.
                                        foreach (var aFamily in family)
                                        {
                                            foreach (var t in aFamily.Types)
                                            {
                                                if (t.Name.Equals(row.Cells[SBGlobalConstants.ColumnName_TypeName].Value.ToString()))
                                                {
                                                    if (t.TypeStatus == null)
                                                        t.TypeStatus = new FamilyAndTypeInfo();
                                                    // Types with AddType status are renamed in place with
                                                    // no history. Other types become RenameType and the old
                                                    // name is appended, so A renamed to B and then to C
                                                    // leaves OldTypeName as [A, B].
                                                    if (t.TypeStatus.action == ActionStatus.AddType)
                                                    {
                                                        t.Name = GetValue.tbValue.Text.Trim();
                                                    }
                                                    else
                                                    {
                                                        t.TypeStatus.action = ActionStatus.RenameType;
                                                        if (t.TypeStatus.OldTypeName == null)
                                                            t.TypeStatus.OldTypeName = new List<string>();
                                                        t.TypeStatus.OldTypeName.Add(t.Name);
                                                        t.Name = GetValue.tbValue.Text.Trim();
                                                        tp.Add(t);
                                                    }
                                                }
                                            }
                                            // renameType is set for any row that passed the
                                            // checks, so a single qualifying row is enough for the
                                            // description below to be written.
                                            DataManager.UpdateDataTableEntries(ref _dataTable, aFamily, _docH.Doc, UserFamilies, ref _currentDataGridRows);
                                            renameType = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // One description entry covers all renamed rows of this click.
                            if (renameType)
                            {
                                if (steps == 0)
                                {
                                    xmlInfo.ModificationDescription = string.Empty;
                                }
                                string des = string.Format(Ac.Mui.Localization.GetString("messageRenamedTypes"), CgTraderWeb.Functions.GetTimestampWithHoursAndMinutes(System.DateTime.Now, false), newTypeNames);
                                xmlInfo.ModificationDescription += "\n\n" + des;
                                ReininBrowserData(null, xmlInfo, false, true, true);
                            }
                        }
                        else
                            continue;
                    }
                    // Reached after a valid name is processed or after the dialog is cancelled;
                    // both end the prompt loop.
                    break;
                }
                // Also sent when the dialog was cancelled or every row was blocked by the checks.
                Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormRenameTypeClick", "None");
            }
            catch (System.Exception ex)
            {
                Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormRenameTypeClick", "None");
            }
        }

        /// <summary>
        /// Builds new type names from parameter values chosen in FormNamingConfiguration. With no
        /// selected cells it does nothing at all, not even an analytics event.
        /// </summary>
        private void menuItemRenameTypeNameByConfiguration_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
            {
                try
                {
                    // Keyed by family path, holding the grid's type objects for the selected
                    // cells; these objects supply the parameter values used below.
                    Dictionary<string, List<oType>> selectedFamilyTypesFromGrid = GetFamilyTypesFromSelectedCells();

                    Dictionary<string, List<ParameterData>> allParameters = new Dictionary<string, List<ParameterData>>();
                    if (selectedFamilyTypesFromGrid != null && selectedFamilyTypesFromGrid.Count > 0)
                    {

                        foreach (var familyTypesPair in selectedFamilyTypesFromGrid)
                        {
                            if (familyTypesPair.Value != null && familyTypesPair.Value.Count > 0)
                            {
                                // Parameters of each family are sorted by name. If the sort
                                // throws, the empty catch leaves that family out of allParameters,
                                // so it cannot add parameters to the offered list.
                                List<ParameterData> p = oTypeUtils.GetAllParametersFromFamilyTypes(familyTypesPair.Value, true);
                                if (p != null)
                                {
                                    try
                                    {
                                        p = p.OrderBy(x => x.ParameterName).ToList();
                                        allParameters.Add(familyTypesPair.Key, p);
                                    }
                                    catch { }
                                }
                            }
                        }
                        List<ParameterData> commonParameters = null;
                        // With two or more families, only what CollectCommonParameters returns is
                        // offered; with one family, its own list is used. With none,
                        // commonParameters stays null and messageNoCommonParameters is shown.
                        if (allParameters != null && allParameters.Count > 1)
                        {
                            commonParameters = ParameterDataUtils.CollectCommonParameters(allParameters);
                        }
                        else if (allParameters.Count == 1)
                        {
                            commonParameters = allParameters.ElementAt(0).Value;
                        }
                        if (commonParameters != null && commonParameters.Count > 0)
                        {
                            List<ParameterData> commonTypeParameters = commonParameters.OrderBy(x => x.ParameterName).ToList();
                            List<EvriTra.ElementExtentions.ParameterInfo> commonTypeParameterInfo = ParameterDataUtils.ConvertParameterDataToParameterInfo(commonTypeParameters);
                            List<ParameterInfoRename> formParameters = new List<ParameterInfoRename>();
                            foreach (EvriTra.ElementExtentions.ParameterInfo pi in commonTypeParameterInfo)
                            {
                                // Each offered parameter is wrapped with two empty strings and its
                                // ParameterInfo before the form receives the list.
                                formParameters.Add(new ParameterInfoRename("", "", pi));
                            }
                            if (formParameters != null && formParameters.Count > 0)
                            {
                                FormNamingConfiguration formNamingConfiguration = new FormNamingConfiguration();
                                formNamingConfiguration.AllParameters = formParameters;
                                formNamingConfiguration.InitializeData();
                                // Only OK with at least one selected parameter goes on. The order
                                // of SelectedParametersForNumbering sets the order of the parts in
                                // each new name.
                                if (formNamingConfiguration.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    if (formNamingConfiguration.SelectedParametersForNumbering != null && formNamingConfiguration.SelectedParametersForNumbering.Count > 0)
                                    {
                                        List<ParameterInfoRename> selectedParametersForNumbering = formNamingConfiguration.SelectedParametersForNumbering;
                                        XmlInformation xmlInfo = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation);
                                        bool renameType = false;
                                        string newTypeNames = string.Empty;
                                        foreach (var familyTypesPair in selectedFamilyTypesFromGrid)
                                        {
                                            bool renameTypeForFamily = false;
                                            Families allFamilies = UserFamilies;
                                            // allFamilies is the same UserFamilies object. The
                                            // first family whose path equals the key is used, and
                                            // a missing family skips that key.
                                            var family = allFamilies.Family.Where(f => f.Path == familyTypesPair.Key).FirstOrDefault();
                                            if (family != null)
                                            {
                                                foreach (var selectedType in familyTypesPair.Value)
                                                {
                                                    if (selectedType != null && selectedType.Parameters != null && selectedType.Parameters.Count > 0)
                                                    {
                                                        foreach (var t in family.Types)
                                                        {
                                                            if (t != null && t.Name == selectedType.Name && t.Parameters != null && t.Parameters.Count > 0)
                                                            {
                                                                string newName = string.Empty;
                                                                foreach (var parameterInfoSort in selectedParametersForNumbering)
                                                                {
                                                                    // Values come from selectedType, the grid's copy,
                                                                    // matched with isEqual. A missing or blank value
                                                                    // adds no part. Example with _docH.Doc null: values
                                                                    // "900" and "2100", prefixes "W" and "H" and empty
                                                                    // postfixes give "W900H2100". With a document,
                                                                    // GetParameterValueStringByProject supplies the
                                                                    // text.
                                                                    ParameterData pd = selectedType.Parameters.Where(paramInfo => paramInfo.isEqual(parameterInfoSort.ParameterInfo)).FirstOrDefault();
                                                                    if (pd != null)
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(pd.ParameterValue))
                                                                        {
                                                                            newName += parameterInfoSort.Prefix +
                                                                                (_docH.Doc == null ? pd.ParameterValue.Trim() : ParameterDataUtils.GetParameterValueStringByProject(pd, _docH.Doc, false, false)) +
                                                                                parameterInfoSort.Postfix;
                                                                        }
                                                                    }
                                                                }
                                                                // If no selected parameter yielded text, this type
                                                                // keeps its name and status.
                                                                if (!string.IsNullOrWhiteSpace(newName))
                                                                {
                                                                    string oldTypeName = t.Name;
                                                                    // CorrectNameByAddingNumber may change newName by
                                                                    // ref, checked against the family's type names. It
                                                                    // runs only when the name differs, so an unchanged
                                                                    // name still gets the status update below and is
                                                                    // logged as "X->X".
                                                                    if (selectedType.Name != newName)
                                                                    {
                                                                        oTypeUtils.CorrectNameByAddingNumber(ref newName, family.Types);
                                                                    }
                                                                    if (t.TypeStatus == null)
                                                                        t.TypeStatus = new FamilyAndTypeInfo();
                                                                    // AddType is read from selectedType, the grid's copy,
                                                                    // which may have no status yet, while the status and
                                                                    // name are written on t, the family's own type object.
                                                                    if (selectedType.TypeStatus?.action == ActionStatus.AddType)
                                                                    {
                                                                        t.Name = newName;
                                                                    }
                                                                    else
                                                                    {
                                                                        t.TypeStatus.action = ActionStatus.RenameType;
                                                                        if (t.TypeStatus.OldTypeName == null)
                                                                            t.TypeStatus.OldTypeName = new List<string>();
                                                                        t.TypeStatus.OldTypeName.Add(t.Name);
                                                                        t.Name = newName;
                                                                    }
                                                                    // renameTypeForFamily limits the grid refresh to
                                                                    // families that changed. Each log line here ends
                                                                    // with a newline, including the last.
                                                                    renameTypeForFamily = true;
                                                                    newTypeNames += family.FamilyName + " : " + oldTypeName + "->" + newName + "\n";
                                                                    renameType = true;
                                                                }
                                                            }
                                                        }

                                                    }
                                                }
                                                if (renameTypeForFamily)
                                                    DataManager.UpdateDataTableEntries(ref _dataTable, family, _docH.Doc, allFamilies, ref _currentDataGridRows);
                                            }
                                        }
                                        // One description entry is written for all families of
                                        // this click, only when at least one type got a new name.
                                        if (renameType)
                                        {
                                            if (steps == 0)
                                            {
                                                xmlInfo.ModificationDescription = string.Empty;
                                            }
                                            string des = string.Format(Ac.Mui.Localization.GetString("messageRenamedTypes"), CgTraderWeb.Functions.GetTimestampWithHoursAndMinutes(System.DateTime.Now, false), newTypeNames);
                                            xmlInfo.ModificationDescription += "\n\n" + des;
                                            ReininBrowserData(null, xmlInfo, false, true, true);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show(Ac.Mui.Localization.GetString("messageNoCommonParameters"), CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    // Also sent when the form was cancelled, no parameter was chosen or no common
                    // parameters were found.
                    Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormRenameTypeNameByRuleClick", "None");
                }
                catch (Exception ex)
                {
                    // Unlike the other handlers, this one shows the exception message to the user
                    // before sending the failed event.
                    MessageBox.Show(ex.Message, CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormRenameTypeNameByRuleClick", "None");
                }
            }
        }

        /// <summary>
        /// Renames the family of the first selected cell only; other selected rows are ignored.
        /// </summary>
        private void menuItemRenameFamilyName_Click(object sender, System.EventArgs e)
        {
            try
            {
                GetValue GetValue = new GetValue(true);
                GetValue.Title = Ac.Mui.Localization.GetString("menuItemRenameFamilyName");
                GetValue.tbValue.Text = dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_FamilyName].Value.ToString();
                GetValue.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                while (true)
                {
                    if (GetValue.ShowDialog() == true)
                    {
                        if (FamilySymbolUtilities.CheckForValidName(GetValue.tbValue.Text.Trim(), true, Ac.Mui.Localization.GetString("messageEmptyName"), Ac.Mui.Localization.GetString("messageValidSymbols")))
                        {
                            // Every family in UserFamilies with that path is renamed, not only the
                            // first, unlike the type rename.
                            var family = UserFamilies.Family.Where(f => f.Path.Equals(dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_FullPath].Value.ToString()));
                            if (family != null && family.Count() > 0)
                            {
                                XmlInformation xmlInfo = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation);
                                // The log uses the family name still shown in the grid cell, read
                                // before any rename, giving "Old->New".
                                string familyNames = dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_FamilyName].Value.ToString() + "->" + GetValue.tbValue.Text.Trim();
                                var des = string.Format(Ac.Mui.Localization.GetString("messageFamilyRenamed"), CgTraderWeb.Functions.GetTimestampWithHoursAndMinutes(System.DateTime.Now, false), familyNames);
                                if (steps == 0)
                                {
                                    xmlInfo.ModificationDescription = string.Empty;
                                }
                                xmlInfo.ModificationDescription += "\n\n" + des;
                                // Each rename sets FamilyRenamed and appends the current name, so
                                // renaming A to B and then to C leaves OldFamilyName as [A, B].
                                // The grid is refreshed for each renamed family.
                                foreach (var aFamily in family)
                                {
                                    if (aFamily.FamilyStatus == null)
                                        aFamily.FamilyStatus = new FamilyAndTypeInfo();
                                    aFamily.FamilyStatus.action = ActionStatus.FamilyRenamed;
                                    if (aFamily.FamilyStatus.OldFamilyName == null)
                                        aFamily.FamilyStatus.OldFamilyName = new List<string>();
                                    aFamily.FamilyStatus.OldFamilyName.Add(aFamily.FamilyName);
                                    aFamily.FamilyName = GetValue.tbValue.Text.Trim();
                                    DataManager.UpdateDataTableEntries(ref _dataTable, aFamily, _docH.Doc, UserFamilies, ref _currentDataGridRows);
                                }
                                // Called once, after all families with the path are renamed, with
                                // the copied XML information that holds the new description.
                                ReininBrowserData(null, xmlInfo, false, true, true);
                            }
                        }
                        else
                            continue;
                    }
                    break;
                }
                // Also sent when the dialog was cancelled or no family matched the path.
                Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormRenameFamilyNameClick", "None");
            }
            catch (System.Exception ex)
            {
                Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormRenameFamilyNameClick", "None");
            }
        }
    }
}
