/*
 * Three context-menu handlers of the modify browser change parameters in the in-memory family
 * model held by UserFamilies. One renames the parameter of the selected column, one adds a new
 * family parameter, and one replaces the selected parameter with a shared parameter chosen from a
 * shared-parameter file. Each handler finds families by matching oFamily.Path against paths taken
 * from the grid selection, edits the ParameterData entries of their types and records the pending
 * change in each entry's parameterState. After editing a family it calls
 * DataManager.UpdateDataTableEntries to refresh _dataTable and _currentDataGridRows. It then
 * appends a timestamped note to the ModificationDescription of the object DublicateXMLInformation
 * returns for the current XML information, and passes that object to ReininBrowserData.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using Ac.Mui;
using EvriTra.Utilities;
using EvriTra.Utilities.Extensions;
using EvriTra.SmartBrowser;
using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

using EvriTra.ElementUtils;
using EvriTra.ProgressBar;
using EvriTra.Revit.Extentions.Utilities;

using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.Extentions.Common.Controls;

using EvriTra.DataAnalytics.GoogleAnalytics;

using EvriTra.Revit.SmartBrowser.SharedParameterCreationManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using Autodesk.Revit.Exceptions;
using EvriTra.Revit.SmartBrowser.CgTraderWeb;
using static EvriTra.Utilities.SerializationUtils;
using AppDomainUtils = EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class SB_BidBrowser2 : BidBrowserModify2
    {
        /// <summary>
        /// Renames the parameter behind the first selected cell's column in every type of the
        /// selected families that holds it. The dialog repeats until a valid name is given or the
        /// dialog is closed. An unchanged name ends the handler without touching any data. A
        /// success analytics event is sent after the loop even when the user cancels.
        /// </summary>
        private void menuItemRenameParameters_Click(object sender, EventArgs e)
        {
            // With no selected cell the handler does nothing and sends no analytics event.
            if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
            {
                try
                {
                    // The form is created once and shown again on each pass of the loop below.
                    FormGetValue formGetValue = new FormGetValue(Localization.GetString("menuItemRenameParameters"), typeof(string));

                    // Prefills the box with the column name after RemoveSpecialCharacters, while
                    // the comparison further down is made against the unstripped column name.
                    formGetValue.TexBoxValue.Text = dataGridView.SelectedCells[0].OwningColumn.Name.RemoveSpecialCharacters();

                    // Each pass shows the dialog once. Only an invalid name sends control back to
                    // the top with continue. OK with a valid or unchanged name, and any other
                    // dialog result, leave the loop with break.
                    while (true)
                    {
                        formGetValue.ShowDialog();

                        if (formGetValue.DialogResult == DialogResult.OK)
                        {
                            // A text equal to the raw column name skips all changes and the note,
                            // and falls through to the break below.
                            if (!dataGridView.SelectedCells[0].OwningColumn.Name.Equals(formGetValue.TexBoxValue.Text))
                            {
                                // The trimmed text is validated, and the helper is handed the
                                // localized messages for an empty name and for invalid symbols. On
                                // failure the dialog is shown again.
                                if (!FamilySymbolUtilities.CheckForValidName(formGetValue.TexBoxValue.Text.Trim(),
                                    true, Localization.GetString("messageEmptyName"), Localization.GetString("messageValidSymbols")))
                                {
                                    continue;
                                }

                                // These paths are walked twice: first to see whether any type
                                // holds the parameter, then to rename it.
                                List<string> familyPaths = GetFamilyPathsFromSelectedCells();

                                // Set by the first pass, and decides between renaming and the 'not
                                // renamed' message.
                                bool isParameterInFamilies = false;

                                // Holds at most one entry, the first match. The second pass
                                // renames that same object, so ReininBrowserData receives it
                                // already carrying the new name.
                                List<ParameterData> Params = new List<ParameterData>();

                                // Collects one "FamilyName -> oldName" entry per visited family,
                                // kept free of duplicates, for building the note text.
                                List<string> renamedParametersPerFamily = new List<string>();

                                foreach (string familyPath in familyPaths)
                                {
                                    IEnumerable<oFamily> oFamilies = UserFamilies.Family.Where(f => f.Path.Equals(familyPath));

                                    if (oFamilies != null && oFamilies.Count() > 0)
                                    {
                                        foreach (oFamily oFamily in oFamilies)
                                        {
                                            if (oFamily.Types != null)
                                            {
                                                foreach (oType oType in oFamily.Types)
                                                {
                                                    if (oType.Parameters != null)
                                                    {
                                                        // The column name may be either an entry's
                                                        // ParameterName or its ParameterNameGuid, so both
                                                        // are tried. Find returns only the first match in
                                                        // each type.
                                                        ParameterData CurrentData = oType.Parameters.Find(p => p.ParameterName == dataGridView.SelectedCells[0].OwningColumn.Name || p.ParameterNameGuid == dataGridView.SelectedCells[0].OwningColumn.Name);

                                                        if (CurrentData != null)
                                                        {
                                                            // This guard keeps the list at a single entry.
                                                            if (Params.Count == 0)
                                                            {
                                                                Params.Add(CurrentData);
                                                            }

                                                            // One match is enough for the first pass. This break
                                                            // and the two below leave the type, family and path
                                                            // loops in turn.
                                                            isParameterInFamilies = true;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (isParameterInFamilies)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (isParameterInFamilies)
                                    {
                                        break;
                                    }
                                }

                                // Second pass: unlike the first, it visits every family at every
                                // selected path and every type in them, renaming each matching
                                // entry.
                                if (isParameterInFamilies)
                                {
                                    foreach (string familyPath in familyPaths)
                                    {
                                        IEnumerable<oFamily> oFamilies = UserFamilies.Family.Where(f => f.Path.Equals(familyPath));

                                        if (oFamilies != null && oFamilies.Count() > 0)
                                        {
                                            foreach (oFamily oFamily in oFamilies)
                                            {
                                                // Stays empty when no type of this family holds the
                                                // parameter. Otherwise it ends as the old name of
                                                // the last matching type. A family with no match
                                                // still yields an entry of the form "FamilyName ->
                                                // ".
                                                string oldName = string.Empty;

                                                if (oFamily.Types != null)
                                                {
                                                    foreach (oType oType in oFamily.Types)
                                                    {
                                                        if (oType.Parameters != null)
                                                        {
                                                            ParameterData CurrentData = oType.Parameters.Find(p => p.ParameterName == dataGridView.SelectedCells[0].OwningColumn.Name || p.ParameterNameGuid == dataGridView.SelectedCells[0].OwningColumn.Name);

                                                            if (CurrentData != null)
                                                            {
                                                                // An entry without a state gets one starting at
                                                                // NoStatus before its flags are set.
                                                                if (CurrentData.parameterState == null)
                                                                {
                                                                    CurrentData.parameterState = new ParamInfoForModifyState();

                                                                    CurrentData.parameterState.parameterStatus = ActionStatus.NoStatus;
                                                                }

                                                                // Renaming an entry marked MissingFromFamily clears
                                                                // its missing flag and returns its status to
                                                                // NoStatus.
                                                                if (CurrentData.parameterState.parameterStatus == ActionStatus.MissingFromFamily)
                                                                {
                                                                    CurrentData.parameterState.missingParam = false;

                                                                    CurrentData.parameterState.parameterStatus = ActionStatus.NoStatus;
                                                                }

                                                                // oldParameterName is a growing list, because each
                                                                // rename appends the name in force before it.
                                                                // Renaming Width to W and then to Wd leaves
                                                                // ["Width", "W"].
                                                                if(CurrentData.parameterState.oldParameterName == null)
                                                                {
                                                                    CurrentData.parameterState.oldParameterName = new List<string>();
                                                                }

                                                                CurrentData.parameterState.oldParameterName.Add(CurrentData.ParameterName);

                                                                CurrentData.parameterState.renamedParameter = true;

                                                                // For entries with status NewFromSharedParam or
                                                                // NewFromProjectParam, renamedParameter is set back
                                                                // to false. For them, only the stored name and the
                                                                // oldParameterName list change.
                                                                if (CurrentData.parameterState.parameterStatus == ActionStatus.NewFromSharedParam
                                                                    || CurrentData.parameterState.parameterStatus == ActionStatus.NewFromProjectParam)
                                                                {
                                                                    CurrentData.parameterState.renamedParameter = false;
                                                                }

                                                                oldName = CurrentData.ParameterName;

                                                                // The new name comes from the form's ReturnValue,
                                                                // while the validation above ran on the trimmed text
                                                                // box text.
                                                                CurrentData.ParameterName = formGetValue.ReturnValue;
                                                            }
                                                        }
                                                    }
                                                }

                                                // Refreshes the grid's table rows for this family
                                                // whether or not any of its types matched.
                                                DataManager.UpdateDataTableEntries(ref _dataTable, oFamily, _docH.Doc, UserFamilies, ref _currentDataGridRows);

                                                // The key pairs the family name with the old name,
                                                // so two families sharing both produce a single
                                                // line.
                                                string nameToAdd = (oFamily.FamilyName + " -> " + oldName);

                                                if (!renamedParametersPerFamily.Contains(nameToAdd))
                                                {
                                                    renamedParametersPerFamily.Add(nameToAdd);
                                                }
                                            }
                                        }
                                    }

                                    // The object returned here receives the note and is the one
                                    // passed to ReininBrowserData.
                                    XmlInformation xmlInformation = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation);

                                    string renamedParams = string.Empty;

                                    // Entries are joined with newlines, each followed by "->" and
                                    // the new name. Renaming Width to W in families Door and
                                    // Window gives two lines, Door -> Width->W and Window ->
                                    // Width->W.
                                    for (int i = 0; i < renamedParametersPerFamily.Count; i++)
                                    {
                                        if (i != renamedParametersPerFamily.Count - 1)
                                        {
                                            renamedParams += renamedParametersPerFamily[i] + "->" + formGetValue.ReturnValue + "\n";
                                        }
                                        else
                                        {
                                            renamedParams += renamedParametersPerFamily[i] + "->" + formGetValue.ReturnValue;
                                        }
                                    }

                                    // The note is the localized messageRenamedParameters pattern,
                                    // filled with an hours-and-minutes timestamp and the joined
                                    // lines.
                                    string additionalText = String.Format(
                                        Localization.GetString("messageRenamedParameters"),
                                        Functions.GetTimestampWithHoursAndMinutes(DateTime.Now, false), renamedParams);

                                    // When steps is 0 the description is emptied before the note
                                    // is added. In every case the note is preceded by two
                                    // newlines, so a cleared description starts with them.
                                    if (steps == 0)
                                    {
                                        xmlInformation.ModificationDescription = string.Empty;
                                    }
                                    xmlInformation.ModificationDescription += "\n\n" + additionalText;

                                    // Hands the renamed entry and the updated information to
                                    // ReininBrowserData with the flags false, true, true, as the
                                    // other two handlers do.
                                    ReininBrowserData(Params, xmlInformation, false, true, true);
                                }
                                else
                                {
                                    // Reached when no type of the selected families holds the
                                    // column's parameter, and nothing has been changed.
                                    MessageBox.Show(Localization.GetString("messageParametersWhereNotRenamed"),
                                        CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }


                                formGetValue.Dispose();
                            }

                            break;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Sent after the loop ends, so a cancelled dialog or an unchanged name also
                    // counts as success.
                    Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormRenameParameterClick", "None");
                }
                catch (Exception ex)
                {
                    // Any exception is shown as an error message and reported as a failed event.
                    // This covers validation, lookup, the table refresh and ReininBrowserData.
                    // Entries already changed before the throw keep their new values.
                    MessageBox.Show(ex.Message, CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormRenameParameterClick", "None");
                }
            }
        }

        /// <summary>
        /// Adds one new parameter, defined in FormAddParameter, to every type of the selected
        /// families that lacks a parameter of that name. It then records the addition in the note
        /// and reloads the browser data. It has no try/catch. The success event is sent on every
        /// exit, including a cancelled dialog or nothing added.
        /// </summary>
        private void menuItemCreateFamilyParameters_Click(object sender, EventArgs e)
        {
            // The dictionary is rebuilt from UserFamilies on each call and handed to the form
            // together with the document.
            _parameterNamesWithAllData = new Dictionary<string, List<ParameterData>>();
            FamiliesUtils.GetAllParameterNamesWithAllParameterDataForThem(UserFamilies, ref _parameterNamesWithAllData, false);

            FormAddParameter parameter = new FormAddParameter(_parameterNamesWithAllData, _docH.Doc);

            parameter.InitForParameterAdd();

            if (parameter.ShowDialog() == DialogResult.OK)
            {
                // A dialog closed with OK but without a parameter definition ends the handler
                // silently.
                if (parameter.ParameterForCreation != null)
                {
                    // A null row list also ends the handler silently.
                    List<DataGridViewRow> selectedRows = GetSelectedRows();

                    if (selectedRows != null)
                    {
                        ParameterData newParameterData = parameter.ParameterForCreation;

                        // A single-entry list, used both for the note and as the parameter list
                        // given to ReininBrowserData.
                        List<ParameterData> newParameterDatas = new List<ParameterData>
                        {
                            newParameterData
                        };

                        // Set by the first pass only. The note names just this family, even though
                        // the second pass may add the parameter to several.
                        string addedParamFamilyName = String.Empty;

                        // True once any selected type lacks a parameter of the new name. It gates
                        // the second pass and the 'not added' message.
                        bool isAdded = false;

                        // This first pass only decides whether any selected type lacks the
                        // parameter. A non-shared parameter is not added here, and the pass stops
                        // at the first type that could take it. A shared one is added, each type
                        // its own copy, to every type lacking it in the families of the first row
                        // that can take it. The second pass then skips those types because the
                        // name already exists.
                        foreach (DataGridViewRow row in selectedRows)
                        {
                            string familyPath = (string)row.Cells[SBGlobalConstants.ColumnName_FullPath].Value;

                            IEnumerable<oFamily> oFamilies = UserFamilies.Family.Where(f => f.Path.Equals(familyPath));

                            if (oFamilies != null && oFamilies.Count() > 0)
                            {
                                foreach (oFamily oFamily in oFamilies)
                                {
                                    if (oFamily.Types != null)
                                    {
                                        foreach (oType oType in oFamily.Types)
                                        {
                                            bool canAdd = true;

                                            if (oType.Parameters != null)
                                            {
                                                if (oType.Parameters.Find(p => p.ParameterName == newParameterData.ParameterName) != null)
                                                {
                                                    canAdd = false;
                                                }
                                            }

                                            if (canAdd)
                                            {
                                                isAdded = true;

                                                if (!newParameterData.isShared)
                                                {
                                                    break;
                                                }

                                                if (newParameterData != null)
                                                {
                                                    if (oType.Parameters == null)
                                                    {
                                                        oType.Parameters = new List<ParameterData>();
                                                    }
                                                    // The XML round trip gives each type its own
                                                    // ParameterData instance built from
                                                    // newParameterData.
                                                    oType.Parameters.Add((ParameterData)Serializer.DeserializeXml(Serializer.SerializeXml(newParameterData), typeof(ParameterData), true));
                                                }
                                            }
                                        }
                                    }

                                    // For a shared parameter the loop goes on through the other
                                    // families at the same path. Because isAdded stays true, the
                                    // last family visited there becomes addedParamFamilyName.
                                    if (isAdded)
                                    {
                                        addedParamFamilyName = oFamily.FamilyName;

                                        if (!newParameterData.isShared)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            if (isAdded)
                            {
                                break;
                            }
                        }

                        if (isAdded)
                        {
                            // Serialized once here, so every type in the second pass gets its own
                            // instance deserialized from this text.
                            string parameter4XML = Serializer.SerializeXml(newParameterData);

                            XmlInformation xmlInformation = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation);
                            string addedParams = String.Empty;

                            // With its one list entry, the loop writes a single line, for example
                            // Door -> FireRating for family Door and parameter FireRating.
                            for (int i = 0; i < newParameterDatas.Count; i++)
                            {
                                if (i != newParameterDatas.Count - 1)
                                {
                                    addedParams += addedParamFamilyName + " -> " + newParameterDatas[i].ParameterName + "\n";
                                }
                                else
                                {
                                    addedParams += addedParamFamilyName + " -> " + newParameterDatas[i].ParameterName;
                                }
                            }
                            string additionalText = String.Format(
                                   Localization.GetString("messageAddedFamilyParameters"),
                                   Functions.GetTimestampWithHoursAndMinutes(DateTime.Now, false), addedParams);

                            // The description is handled the same way as in the rename handler:
                            // emptied when steps is 0, with the note always added after two
                            // newlines.
                            if (steps == 0)
                            {
                                xmlInformation.ModificationDescription = string.Empty;
                            }
                            xmlInformation.ModificationDescription += "\n\n" + additionalText;

                            // Second pass over all selected rows. famPaths keeps each path once,
                            // so several selected rows of one family are processed a single time.
                            List<string> famPaths = new List<string>();

                            foreach (DataGridViewRow row in selectedRows)
                            {
                                string familyPath = (string)row.Cells[SBGlobalConstants.ColumnName_FullPath].Value;

                                if (!famPaths.Contains(familyPath))
                                {
                                    famPaths.Add(familyPath);

                                    IEnumerable<oFamily> oFamilies = UserFamilies.Family.Where(f => f.Path.Equals(familyPath));

                                    if (oFamilies != null && oFamilies.Count() > 0)
                                    {
                                        foreach (oFamily oFamily in oFamilies)
                                        {
                                            if (oFamily.Types != null)
                                            {
                                                foreach (oType oType in oFamily.Types)
                                                {
                                                    bool canAdd = true;

                                                    // A type with no list gets an empty one and always
                                                    // receives the parameter. Otherwise it receives it
                                                    // only when no entry has the same name, which also
                                                    // skips the types filled by the first pass.
                                                    if (oType.Parameters == null)
                                                    {
                                                        oType.Parameters = new List<ParameterData>();
                                                    }
                                                    else if (oType.Parameters != null)
                                                    {
                                                        IEnumerable<ParameterData> Params = oType.Parameters.Where(p => p.ParameterName.Equals(newParameterData.ParameterName));
                                                        if (Params != null && Params.Count() > 0)
                                                        {
                                                            canAdd = false;
                                                        }
                                                    }

                                                    if (canAdd)
                                                    {
                                                        // A copy that does not come back as a non-null
                                                        // ParameterData is not added.
                                                        ParameterData data = (ParameterData)EvriTra.Utilities.SerializationUtils.Serializer.DeserializeXml(parameter4XML, typeof(ParameterData), true);

                                                        if (data != null)
                                                        {
                                                            oType.Parameters.Add(data);
                                                            isAdded = true;
                                                        }
                                                    }
                                                }
                                            }

                                            // The grid table is refreshed for every family at each
                                            // distinct selected path, whether or not a parameter
                                            // was added to it.
                                            DataManager.UpdateDataTableEntries(ref _dataTable, oFamily, _docH.Doc, UserFamilies, ref _currentDataGridRows);
                                        }
                                    }
                                }
                            }

                            // ReininBrowserData receives the original newParameterData, not the
                            // per-type copies.
                            ReininBrowserData(newParameterDatas, xmlInformation, false, true, true);
                        }
                        else
                        {
                            // Shown when every type of every matched family already had a
                            // parameter of that name, or when no family matched the selected
                            // paths.
                            if (!isAdded)
                            {
                                MessageBox.Show(Localization.GetString("messageParametersWhereNotAdded"),
                                    CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }
            }

            Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormCreateFamilyParameterClick", "None");
        }

        /// <summary>
        /// Replaces the parameter behind the first selected cell's column with a shared parameter
        /// picked in SharedParameterCreationManagerForm, in the selected families that hold it. The
        /// user must confirm a question and then close the form with OK. Cancelling either, an
        /// empty form result, or a name clash found by the pre-check all return early, and those
        /// returns skip the success analytics event.
        /// </summary>
        private void menuItemConvertToSharedParameters_Click(object sender, EventArgs e)
        {
            try
            {
                // Column names passed to the form as its skip list. The group and instance columns
                // are still read from the row the form returns.
                List<string> skipDefinitionColumns = new List<string>()
                {
                    SharedCreationManagerConstants.column_ParameterGroup,
                    SharedCreationManagerConstants.column_ParameterUnits,
                    SharedCreationManagerConstants.column_ParameterValue,
                    SharedCreationManagerConstants.column_ParameterFormula,
                    SharedCreationManagerConstants.column_BuiltInStorageType,
                    SharedCreationManagerConstants.column_IsInstance
                }.ToList();

                // Only the first ParameterData of the selected rows is used. With none, the
                // handler skips everything and still sends the success event.
                ParameterData rows = GetSelectedRowsParams().FirstOrDefault();

                if (rows != null)
                {
                    SharedParameterCreationManagerForm form =
                        new SharedParameterCreationManagerForm(DocH.UiApp, skipDefinitionColumns, rows);

                    form.Text = SmartBrowserMui.GetString("menuItemConvertToSharedParameters", "Replace with Shared Parameter");

                    form.ReturnOnlySelectedRows = true;

                    // The question is asked before the form is shown, and any answer but Yes
                    // returns without showing it.
                    if (MessageBox.Show(SmartBrowserMui.GetString("messageQuestionReplaceWithSharedParameter",
                        "Do you want to replace selected parameter with equivalent shared parameter?"),
                        AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }
                    else
                    {
                        if (form.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                    }

                    // Read before the loop below overwrites ParameterName on matching entries.
                    // oldParamName goes into each entry's oldParameterName, and
                    // newParameterNameGuid, read from the same property, goes into the note.
                    string oldParamName = rows.ParameterName;

                    List<ForgeTypeId> standardGroups = ParameterUtilsAc.GetListOfStandardGroupes();

                    // Only the first row the form returns for creation is used. With none, the
                    // handler returns.
                    DataRow row = form.GetSelectedRowsForCreation.FirstOrDefault();

                    if (row == null)
                    {
                        return;
                    }

                    // The row carries the shared-parameter file path and the ExternalDefinition,
                    // whose data type becomes each replaced entry's BuiltInParameterType.
                    string newFilePath = (string)row[SharedCreationManagerConstants.column_FilePath];

                    ExternalDefinition externalDefinition
                        = (ExternalDefinition)row[SharedCreationManagerConstants.column_ParameterDefinition];


                    bool IsInstance = (bool)row[SharedCreationManagerConstants.column_IsInstance];

                    // The group is looked up among the standard groups by the row's group text.
                    // The fallback passed to the lookup is the selected parameter's
                    // BuiltInParamGroup, or IdentityData when that is null.
                    ForgeTypeId newParameterGroup = ParameterUtilsAc.FindParameterBuiltInGroup(standardGroups, row[SharedCreationManagerConstants.column_ParameterGroup].ToString(), rows?.BuiltInParamGroup ?? GroupTypeId.IdentityData);
                    string newParameterName = (string)row[SharedCreationManagerConstants.column_ParameterName];

                    string newParameterNameGuid = rows.ParameterName;

                    List<string> replacedParametersPerFamily = new List<string>();

                    // Paths come from the selected cells. The pre-check and the main loop both act
                    // on only the first family found at each path.
                    List<string> famPaths = GetFamilyPathsFromSelectedCells();

                    // If a type of a family to change already has another entry of the new name,
                    // the handler shows a message and returns before any type is changed, so no
                    // note is written and the browser data is not reloaded.
                    foreach (oType oType in famPaths.Select(path => UserFamilies.Family.FirstOrDefault(f => f.Path.Equals(path))).Where(f => f?.Types != null).SelectMany(f => f.Types))
                    {
                        ParameterData CurrentData = oType.Parameters?.Find(p => p.ParameterName == dataGridView.SelectedCells[0].OwningColumn.Name || p.ParameterNameGuid == dataGridView.SelectedCells[0].OwningColumn.Name);
                        if (CurrentData != null && CurrentData.ParameterName != newParameterName
                            && oType.Parameters.Find(p => p.ParameterName == newParameterName || p.ParameterNameGuid == newParameterName) != null)
                        {
                            MessageBox.Show(Localization.GetString("messageParametersWhereNotAdded"),
                                CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }

                    // Becomes true once any family has had an entry replaced. Without it, no note
                    // is written, ReininBrowserData is not called and no message is shown.
                    bool canBeReplacedOneParam = false;

                    foreach (string familyPath in famPaths)
                    {
                        IEnumerable<oFamily> oFamilies = UserFamilies.Family.Where(f => f.Path.Equals(familyPath));

                        if (oFamilies != null && oFamilies.Count() > 0)
                        {
                            foreach (oFamily oFamily in oFamilies)
                            {
                                bool canBeReplaced = false;

                                if (oFamily.Types != null)
                                {
                                    foreach (oType oType in oFamily.Types)
                                    {
                                        if (oType.Parameters != null)
                                        {
                                            ParameterData CurrentData = oType.Parameters.Find(p => p.ParameterName == dataGridView.SelectedCells[0].OwningColumn.Name || p.ParameterNameGuid == dataGridView.SelectedCells[0].OwningColumn.Name);

                                            if (CurrentData != null)
                                            {
                                                // An entry without state gets a new one. No initial
                                                // status is needed here because the next lines set
                                                // it.
                                                if (CurrentData.parameterState == null)
                                                {
                                                    CurrentData.parameterState = new ParamInfoForModifyState();
                                                }

                                                // Marks the entry for removal and replacement with a
                                                // shared parameter from newFilePath.
                                                CurrentData.parameterState.replaceParam = true;
                                                CurrentData.parameterState.sharedParameterFile = newFilePath;
                                                CurrentData.parameterState.parameterStatus = ActionStatus.RemoveAndReplaceWithSharedParam;

                                                // oldParameterName is replaced by a one-item list
                                                // holding the pre-change name instead of being
                                                // appended to, so any earlier rename history on the
                                                // entry is not kept.
                                                CurrentData.parameterState.oldParameterName = new List<string>() { oldParamName };

                                                // The entry takes the shared parameter's name, the
                                                // data type from the ExternalDefinition, and the
                                                // chosen group with its label.
                                                CurrentData.isShared = true;
                                                CurrentData.ParameterName = newParameterName;
                                                CurrentData.BuiltInParameterType = externalDefinition.GetDataType();
                                                CurrentData.BuiltInParamGroup = newParameterGroup;
                                                CurrentData.ParameterGroup = LabelUtils.GetLabelForGroup(newParameterGroup);

                                                canBeReplaced = true;
                                            }
                                        }
                                    }
                                }

                                // A family at this path with no matching type leaves the path's
                                // family loop without a note entry or table refresh.
                                if (!canBeReplaced)
                                {
                                    break;
                                }

                                // The note line names the family and the parameter's name before
                                // replacement, for example Door -> Width, kept once per family.
                                if (!replacedParametersPerFamily.Contains(oFamily.FamilyName + " -> " + newParameterNameGuid))
                                {
                                    replacedParametersPerFamily.Add(oFamily.FamilyName + " -> " + newParameterNameGuid);
                                }

                                // The table is refreshed for a family only after at least one of
                                // its types was replaced.
                                DataManager.UpdateDataTableEntries(ref _dataTable, oFamily, _docH.Doc, UserFamilies, ref _currentDataGridRows);

                                canBeReplacedOneParam = true;

                                // Only the first family at each path is processed, both after a
                                // replacement and when none was possible.
                                break;
                            }
                        }
                    }

                    if (canBeReplacedOneParam)
                    {
                        XmlInformation xmlInformation = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation);


                        string renamedParams = string.Empty;

                        // Entries are joined with newlines, without the new name, and inserted
                        // into messageModifiedParameters with the timestamp.
                        for (int i = 0; i < replacedParametersPerFamily.Count; i++)
                        {
                            if (i != replacedParametersPerFamily.Count - 1)
                            {
                                renamedParams += replacedParametersPerFamily[i] + "\n";
                            }
                            else
                            {
                                renamedParams += replacedParametersPerFamily[i];
                            }
                        }

                        string additionalText = String.Format(
                            Localization.GetString("messageModifiedParameters"),
                            Functions.GetTimestampWithHoursAndMinutes(DateTime.Now, false), renamedParams);

                        // The description is handled the same way as in the other two handlers.
                        if (steps == 0)
                        {
                            xmlInformation.ModificationDescription = string.Empty;
                        }
                        xmlInformation.ModificationDescription += "\n\n" + additionalText;

                        // ReininBrowserData receives rows, the first selected ParameterData read
                        // at the start.
                        List<ParameterData> Params = new List<ParameterData>()
                        {
                            rows
                        };

                        ReininBrowserData(Params, xmlInformation, false, true, true);
                    }
                }

                // Reached after a completed replacement or when no parameter was selected. The
                // early returns above skip it.
                Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormReplaceWithSharedParamClick", "None");
            }
            catch (Exception ex)
            {
                // Exceptions from any step are shown as an error and reported as a failed event.
                // Entries already changed keep their new values.
                MessageBox.Show(ex.Message, CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormReplaceWithSharedParamClick", "None");
            }
        }
    }
}
