/*
 * Lets the user build an ordered list of naming parts, each a parameter with a prefix and suffix,
 * by moving parameters from a sorted list box into a grid, and keep named sets of these parts
 * through a combo and buttons on an embedded control. The caller sets AllParameters, calls
 * InitializeData and then shows the dialog. InitializeData opens the stored configuration and
 * lists, after a placeholder entry, each stored config whose parts all match available parameters,
 * then selects the stored current one so that the grid fills. Grid rows are the working copy:
 * Save, Save As and Rename copy them into a config and save, while picking a config in the combo
 * overwrites them. OK copies the rows into the selected config, which
 * SelectedParametersForNumbering exposes, and the _setSelectionData flag mutes the selection
 * handler while the combo is rebound.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EvriTra.ElementExtentions;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;
using EvriTra.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.Forms.NamingConfiguration;
using EvriTra.Utilities;

namespace EvriTra.Revit.SmartBrowser.Forms
{
  /// <summary>
  /// Three pieces of state move together: the combo list in _validConfigs, the selected config in
  /// _selectedRenameConfig, and the grid rows. Part edits live only in the rows until a button
  /// copies them into a config.
  /// </summary>
  public class FormNamingConfiguration : Form
  {
    /// <summary>
    /// Parameters offered in the list box and used to filter stored configs. They are set through
    /// AllParameters before InitializeData runs.
    /// </summary>
    private List<ParameterInfoRename> _allParameters;

    /// <summary>
    /// This is the combo's data source. Its first item is the placeholder entry added in
    /// InitializeData.
    /// </summary>
    private BindingList<RenameConfig> _validConfigs = new BindingList<RenameConfig>();

    /// <summary>
    /// Opened by InitializeData. Every save path writes through it, and it also holds the current
    /// config guid.
    /// </summary>
    private RenameConfiguration _configuration;

    /// <summary>
    /// Config whose parts fill the grid and which OK overwrites. It starts as the placeholder, may
    /// become the stored current config during loading, and then follows each combo selection.
    /// </summary>
    private RenameConfig _selectedRenameConfig;

    private IContainer components;

    [AccessedThroughProperty("tableLayoutPanelMain")]
    internal TableLayoutPanel tableLayoutPanelMain;

    /// <summary>
    /// This is false only while the combo is being rebound, so selection changes caused by binding
    /// are ignored.
    /// </summary>
    private bool _setSelectionData = true;

    /// <summary>
    /// Holds the working naming parts, one row per part, top to bottom in naming order.
    /// </summary>
    [AccessedThroughProperty("dataGridViewMark")]
    internal DataGridView dataGridViewMark;

    [AccessedThroughProperty("DataGridViewTextBoxColumnParameterName")]
    private DataGridViewTextBoxColumn DataGridViewTextBoxColumnParameterName;

    [AccessedThroughProperty("DataGridViewTextBoxColumnPrefix")]
    private DataGridViewTextBoxColumn DataGridViewTextBoxColumnPrefix;

    [AccessedThroughProperty("DataGridViewTextBoxColumnSuffix")]
    private DataGridViewTextBoxColumn DataGridViewTextBoxColumnSuffix;

    /// <summary>
    /// Hidden column that keeps the ParameterInfo object itself in each row, so RowToMarkPart can
    /// rebuild a part without looking the parameter up again.
    /// </summary>
    [AccessedThroughProperty("DataGridViewTextBoxColumnParameter")]
    private DataGridViewTextBoxColumn DataGridViewTextBoxColumnParameter;

    /// <summary>
    /// Sorted and multi-select, so its order differs from AllParameters and several parameters can
    /// be added at once.
    /// </summary>
    [AccessedThroughProperty("listBoxParameters")]
    internal ListBox listBoxParameters;

    [AccessedThroughProperty("buttonRemoveItem")]
    internal Button buttonRemoveItem;

    [AccessedThroughProperty("buttonAddItem")]
    internal Button buttonAddItem;

    [AccessedThroughProperty("LabelAvailableParameters")]
    internal Label LabelAvailableParameters;

    [AccessedThroughProperty("TableLayoutPanelMove")]
    internal TableLayoutPanel TableLayoutPanelMove;

    [AccessedThroughProperty("buttonMoveUp")]
    internal Button buttonMoveUp;

    [AccessedThroughProperty("buttonMoveDown")]
    internal Button buttonMoveDown;

    [AccessedThroughProperty("dataGridViewTextBoxColumn1")]
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;

    [AccessedThroughProperty("dataGridViewTextBoxColumn2")]
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

    [AccessedThroughProperty("dataGridViewTextBoxColumn3")]
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;

    [AccessedThroughProperty("dataGridViewTextBoxColumn4")]
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;

    [AccessedThroughProperty("tableLayoutPanel1")]
    internal TableLayoutPanel tableLayoutPanel1;

    [AccessedThroughProperty("buttonOk")]
    internal Button buttonOk;

    [AccessedThroughProperty("buttonCancel")]
    internal Button buttonCancel;

    [AccessedThroughProperty("groupBoxConfigurations")]
    private GroupBox groupBoxConfigurations;

    /// <summary>
    /// Supplies the configuration combo and the Save As, Save, Rename and Delete buttons whose
    /// handlers the constructor wires up.
    /// </summary>
    [AccessedThroughProperty("smConfigurationControl")]
    private SMConfigurationControl smConfigurationControl;

    /// <summary>
    /// Must be set before InitializeData, because both the list box and the filter for stored
    /// configs read it there.
    /// </summary>
    public List<ParameterInfoRename> AllParameters
    {
      get
      {
        return _allParameters;
      }
      set
      {
        _allParameters = value;
      }
    }

    /// <summary>
    /// This is valid only once InitializeData or OK has set the selected config. After OK it holds
    /// the grid rows; after Cancel it holds the parts of the last selected config.
    /// </summary>
    public List<ParameterInfoRename> SelectedParametersForNumbering
    {
      get
      {
        return _selectedRenameConfig.RenameParts;
      }
    }

    public FormNamingConfiguration()
    {
      this.InitializeComponent();
      // The configuration buttons live on the user control, so their handlers are wired here once
      // InitializeComponent has built it.
      this.smConfigurationControl.buttonSaveAs.Click += new EventHandler(this.buttonSaveAs_Click);
      this.smConfigurationControl.buttonSave.Click += new EventHandler(this.buttonSave_Click);
      this.smConfigurationControl.buttonRename.Click += new EventHandler(this.buttonRename_Click);
      this.smConfigurationControl.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
      this.smConfigurationControl.comboBoxConfigurations.SelectedIndexChanged += new EventHandler(this.comboBoxConfigurations_SelectedIndexChanged);
      this.SetTranslations();
    }

    /// <summary>
    /// Asks for a name, then creates a config from the current grid rows, adds it to the combo list
    /// and the stored set, makes it current, saves, and selects it.
    /// </summary>
    private void buttonSaveAs_Click(object sender, EventArgs e)
    {
      FormGetValue formGetValue = new FormGetValue(this.smConfigurationControl.buttonSaveAs.Text, typeof(string), Ac.Mui.Localization.GetString("messageEnterConfigurationName"));
      // GetConfigNames can return null, so an empty list is used before the placeholder caption is
      // added.
      List<string> list = this._configuration.GetConfigNames();
      if (list == null)
      {
        list = new List<string>();
      }
      // The placeholder caption is barred as a name, because the selection handler tells the
      // placeholder apart by that text.
      list.Add(Ac.Mui.Localization.GetString("globalCaptionPleaseSelectConfiguration"));
      formGetValue.InvalidStringValues = list;
      // Nothing is created unless the dialog returns OK and the name passes the file name check.
      bool flag = formGetValue.ShowDialog() == DialogResult.OK && FileNameUtils.IsFileNameValid(formGetValue.ReturnValue, true);
      if (flag)
      {
        RenameConfig renameConfig = new RenameConfig(formGetValue.ReturnValue);
        renameConfig.RenameParts = this.GetPartsFromDataGridView();
        // The config goes into both the combo list and the stored set, so the combo and the stored
        // configuration stay in step.
        this._validConfigs.Add(renameConfig);
        this._configuration.Add(renameConfig);
        // The new config is made current and saved before it is selected. Its parts already match
        // the grid, so the reload on selection leaves the rows unchanged.
        this._configuration.CurrentConfigGuid = renameConfig.ConfigGuid;
        this._configuration.SaveConfiguration();
        this.smConfigurationControl.comboBoxConfigurations.SelectedItem = renameConfig;
      }
    }

    /// <summary>
    /// Copies the grid rows into the selected config, applies it to both the stored set and the
    /// combo list, and saves.
    /// </summary>
    private void buttonSave_Click(object sender, EventArgs e)
    {
      // An empty grid is never saved over the selected config.
      bool flag = this.dataGridViewMark.Rows != null && this.dataGridViewMark.Rows.Count > 0;
      if (flag)
      {
        // Save is disabled while the placeholder is selected, so in normal use this config is a
        // stored one.
        RenameConfig renameConfig = this.smConfigurationControl.comboBoxConfigurations.SelectedItem as RenameConfig;
        bool flag2 = renameConfig != null;
        if (flag2)
        {
          List<ParameterInfoRename> partsFromDataGridView = this.GetPartsFromDataGridView();
          renameConfig.RenameParts = partsFromDataGridView;
          this._configuration.UpdateRenameCofig(renameConfig);
          RenameConfiguration.UpdateConfigInList(renameConfig, ref this._validConfigs);
          this._configuration.SaveConfiguration();
        }
      }
    }

    /// <summary>
    /// Renames the selected config and keeps its current grid rows as its parts. The combo is then
    /// rebound so that it shows the new name.
    /// </summary>
    private void buttonRename_Click(object sender, EventArgs e)
    {
      RenameConfig renameConfig = this.smConfigurationControl.comboBoxConfigurations.SelectedItem as RenameConfig;
      bool flag = renameConfig != null;
      if (flag)
      {
        FormGetValue formGetValue = new FormGetValue(this.smConfigurationControl.buttonSaveAs.Text, typeof(string), Ac.Mui.Localization.GetString("messageEnterConfigurationName"));
        formGetValue.TexBoxValue.Text = renameConfig.ConfigName;
        List<string> list = this._configuration.GetConfigNames();
        if (list == null)
        {
          list = new List<string>();
        }
        list.Add(Ac.Mui.Localization.GetString("globalCaptionPleaseSelectConfiguration"));
        formGetValue.InvalidStringValues = list;
        // A name equal to the current one counts as no change, so nothing is updated or saved.
        bool flag2 = formGetValue.ShowDialog() == DialogResult.OK && FileNameUtils.IsFileNameValid(formGetValue.ReturnValue, true) && formGetValue.ReturnValue != renameConfig.ConfigName;
        if (flag2)
        {
          renameConfig.Name = formGetValue.ReturnValue;
          this.smConfigurationControl.comboBoxConfigurations.SelectedText = formGetValue.ReturnValue;
          // The parts are read from the grid before rebinding, because the reselection below
          // refills the grid from this config. Without this step, unsaved edits would be dropped.
          List<ParameterInfoRename> partsFromDataGridView = this.GetPartsFromDataGridView();
          renameConfig.RenameParts = partsFromDataGridView;
          RenameConfiguration.UpdateConfigInList(renameConfig, ref this._validConfigs);
          this._configuration.UpdateRenameCofig(renameConfig);
          // Clearing the source first makes the combo rebuild its items from the list.
          this.smConfigurationControl.comboBoxConfigurations.DataSource = null;
          this.FillConfigurations();
          // Binding leaves index 0 selected, so this selection changes the index and runs the
          // handler, which makes the renamed config current, saves, and refills the grid from the
          // parts just read.
          this.smConfigurationControl.comboBoxConfigurations.SelectedItem = renameConfig;
          this._configuration.SaveConfiguration();
        }
      }
    }

    /// <summary>
    /// Removes the selected config from the combo list and the stored set, saves, and falls back to
    /// the placeholder.
    /// </summary>
    private void buttonDelete_Click(object sender, EventArgs e)
    {
      RenameConfig renameConfigSelected = this.smConfigurationControl.comboBoxConfigurations.SelectedItem as RenameConfig;
      bool flag = renameConfigSelected != null;
      if (flag)
      {
        // The entry is found by guid rather than by reference, so a list entry with the same guid
        // is removed even if it is a different object.
        RenameConfig renameConfig = (from config in this._validConfigs
                                     where config.ConfigGuid == renameConfigSelected.ConfigGuid
                                     select config).FirstOrDefault<RenameConfig>();
        bool flag2 = renameConfig != null;
        if (flag2)
        {
          this._validConfigs.Remove(renameConfig);
        }
        this._configuration.RemoveItemFromConfig(renameConfigSelected);
        this._configuration.SaveConfiguration();
        // Index 0 is the placeholder added first in InitializeData. It cannot be deleted, because
        // the management buttons are off while it is selected.
        this.smConfigurationControl.comboBoxConfigurations.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Switching configs discards unsaved grid edits, because FillSelectedParameters clears the
    /// rows before it loads the new parts.
    /// </summary>
    private void comboBoxConfigurations_SelectedIndexChanged(object sender, EventArgs e)
    {
      bool setSelectionData = this._setSelectionData;
      if (setSelectionData)
      {
        RenameConfig renameConfig = this.smConfigurationControl.comboBoxConfigurations.SelectedItem as RenameConfig;
        bool flag = renameConfig != null;
        if (flag)
        {
          // The placeholder never becomes the current config. It still becomes the selection, so
          // the grid is refilled from its parts.
          bool flag2 = renameConfig.Name == Ac.Mui.Localization.GetString("globalCaptionPleaseSelectConfiguration");
          if (flag2)
          {
            this.EnableCofigurationManagementButtons(false);
          }
          else
          {
            this.EnableCofigurationManagementButtons(true);
            this._configuration.CurrentConfigGuid = renameConfig.ConfigGuid;
            // Every pick of a real config is written to storage straight away, not only on OK.
            this._configuration.SaveConfiguration();
          }
          this._selectedRenameConfig = renameConfig;
          this.FillSelectedParameters();
        }
      }
    }

    /// <summary>
    /// Save As is not included, so rows built while the placeholder is selected can still become a
    /// new config.
    /// </summary>
    private void EnableCofigurationManagementButtons(bool enable)
    {
      this.smConfigurationControl.buttonDelete.Enabled = enable;
      this.smConfigurationControl.buttonRename.Enabled = enable;
      this.smConfigurationControl.buttonSave.Enabled = enable;
    }

    private void buttonAddItem_Click(object sender, EventArgs e)
    {
      this.AddParameterInfoForNaming();
    }

    private void buttonRemoveItem_Click(object sender, EventArgs e)
    {
      this.RemoveParameterInfoFromNaming();
    }

    private void buttonMoveUp_Click(object sender, EventArgs e)
    {
      this.MoveUp();
    }

    private void buttonMoveDown_Click(object sender, EventArgs e)
    {
      this.MoveDown();
    }

    /// <summary>
    /// If InitializeData ran before the form was shown, the first list item is already selected and
    /// Add starts enabled.
    /// </summary>
    private void FormNamingConfiguration_Load(object sender, EventArgs e)
    {
      MyGUI.SetFormLocationByMouse(this);
      this.RefreshAddButtonState();
    }

    /// <summary>
    /// AddParameterInfoForNaming reads each item's Key as a ParameterInfoRename, so this conversion
    /// is what links list entries back to parameters. A null _allParameters makes the foreach
    /// throw, which is why FillAllParametersListBox checks it first.
    /// </summary>
    public MyListBoxItems ToMyListBoxItems()
    {
      MyListBoxItems myListBoxItems = new MyListBoxItems();
      foreach (ParameterInfoRename parameterInfoRename in this._allParameters)
      {
        myListBoxItems.Add(parameterInfoRename.ToListBoxItem());
      }
      return myListBoxItems;
    }

    private void SetTranslations()
    {
        Ac.Mui.Localization.SetControlsText(this);
    }

    private void listBoxParameters_DoubleClick(object sender, EventArgs e)
    {
      this.AddParameterInfoForNaming();
    }

    /// <summary>
    /// Add's enabled state follows clicks on the list box.
    /// </summary>
    private void listBoxParameters_Click(object sender, EventArgs e)
    {
      this.RefreshAddButtonState();
    }

    /// <summary>
    /// For a modal dialog the form closes only after this handler returns, so the rows are still
    /// copied after DialogResult is set.
    /// </summary>
    private void buttonOk_Click(object sender, EventArgs e)
    {
      base.DialogResult = DialogResult.OK;
      this.FillSelectedParametersForNumberting();
    }

    /// <summary>
    /// Grid rows replace the parts of the selected config in memory only, and nothing is saved
    /// here. A placeholder selection receives the rows too.
    /// </summary>
    private void FillSelectedParametersForNumberting()
    {
      bool flag = this._selectedRenameConfig == null;
      if (flag)
      {
        // With no selection, a new unnamed config receives the rows, so
        // SelectedParametersForNumbering still returns a list.
        this._selectedRenameConfig = new RenameConfig();
      }
      // The old parts are replaced by a new list rather than cleared, so any other holder of the
      // old list keeps its contents.
      this._selectedRenameConfig.RenameParts = new List<ParameterInfoRename>();
      bool flag2 = this.dataGridViewMark.Rows != null && this.dataGridViewMark.Rows.Count > 0;
      if (flag2)
      {
        foreach (DataGridViewRow row in this.dataGridViewMark.Rows)
        {
          ParameterInfoRename parameterInfoRename = this.RowToMarkPart(row);
          bool flag3 = parameterInfoRename != null;
          if (flag3)
          {
            this._selectedRenameConfig.RenameParts.Add(parameterInfoRename);
          }
        }
      }
    }

    /// <summary>
    /// Grid edits are not copied here, so SelectedParametersForNumbering keeps the parts of the
    /// last selected config.
    /// </summary>
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      base.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Double-clicking a grid cell removes the selected row, just as double-clicking the list box
    /// adds.
    /// </summary>
    private void dataGridViewMark_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      this.RemoveParameterInfoFromNaming();
    }

    /// <summary>
    /// Loads the stored configs, fills the combo and the list box, and selects the preselected
    /// config. Each call appends to _validConfigs without clearing it.
    /// </summary>
    public void InitializeData()
    {
      // If this returns null, only the placeholder is listed.
      this._configuration = RenameConfiguration.OpenConfiguration();
      // The placeholder goes in first so that it sits at index 0. It stays the selection when no
      // listed config matches the stored current guid.
      RenameConfig renameConfig = new RenameConfig(Ac.Mui.Localization.GetString("globalCaptionPleaseSelectConfiguration"));
      this._selectedRenameConfig = renameConfig;
      this._validConfigs.Add(renameConfig);
      bool flag = this._configuration != null;
      if (flag)
      {
        // AllParameters must be set before this call. With no parameters, no stored config is
        // listed.
        this.GetAllValidConfigsForCurrentParameters();
      }
      this.FillConfigurations();
      this.FillAllParametersListBox();
      // With _setSelectionData back on, this selection runs the handler, which loads the grid and,
      // for a real config, saves it as current.
      this.smConfigurationControl.comboBoxConfigurations.SelectedItem = this._selectedRenameConfig;
      // Selecting the placeholder, which binding already left at index 0, need not change the
      // index. The buttons are therefore disabled here as well.
      bool flag2 = this._selectedRenameConfig.ConfigName == Ac.Mui.Localization.GetString("globalCaptionPleaseSelectConfiguration");
      if (flag2)
      {
        this.EnableCofigurationManagementButtons(false);
      }
    }

    /// <summary>
    /// Called by InitializeData, and by Rename after it clears the data source.
    /// </summary>
    private void FillConfigurations()
    {
      // Binding a data source raises SelectedIndexChanged. The flag stops the handler from
      // refilling the grid and saving a current config while the list is rebound.
      this._setSelectionData = false;
      this.smConfigurationControl.comboBoxConfigurations.DataSource = this._validConfigs;
      this.smConfigurationControl.comboBoxConfigurations.DisplayMember = "ConfigName";
      this._setSelectionData = true;
    }

    private void GetAllValidConfigsForCurrentParameters()
    {
      // A stored config is listed only when every part matches an available parameter by isEqual.
      // Configs without parts are always listed. The config whose guid equals the stored current
      // guid becomes the preselection.
      bool flag = this._allParameters != null && this._allParameters.Count > 0 && this._configuration.RenameConfigs != null && this._configuration.RenameConfigs.Count > 0;
      if (flag)
      {
        string currentConfigGuid = this._configuration.CurrentConfigGuid;
        using (IEnumerator<RenameConfig> enumerator = this._configuration.RenameConfigs.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            RenameConfig renameConfig = enumerator.Current;
            bool flag2 = renameConfig.RenameParts != null && renameConfig.RenameParts.Count > 0;
            if (flag2)
            {
              bool flag3 = true;
              using (List<ParameterInfoRename>.Enumerator enumerator2 = renameConfig.RenameParts.GetEnumerator())
              {
                while (enumerator2.MoveNext())
                {
                  ParameterInfoRename configParameter = enumerator2.Current;
                  // isEqual decides the match, and one matching parameter is enough. With parts P1
                  // and P2 and a match only for P1, the loop breaks at P2 and the config is
                  // skipped.
                  bool flag4 = (from p in this._allParameters
                                where p.isEqual(configParameter)
                                select p).FirstOrDefault<ParameterInfoRename>() == null;
                  if (flag4)
                  {
                    flag3 = false;
                    break;
                  }
                }
              }
              bool flag5 = flag3;
              if (flag5)
              {
                // An empty or whitespace current guid matches nothing, so the placeholder stays
                // selected.
                bool flag6 = !string.IsNullOrWhiteSpace(currentConfigGuid) && renameConfig.ConfigGuid == currentConfigGuid;
                if (flag6)
                {
                  this._selectedRenameConfig = renameConfig;
                }
                // Accepted configs are appended in stored order after the placeholder.
                this._validConfigs.Add(renameConfig);
              }
            }
            else
            {
              bool flag7 = !string.IsNullOrWhiteSpace(currentConfigGuid) && renameConfig.ConfigGuid == currentConfigGuid;
              if (flag7)
              {
                this._selectedRenameConfig = renameConfig;
              }
              this._validConfigs.Add(renameConfig);
            }
          }
        }
      }
    }

    /// <summary>
    /// With no parameters the list stays empty, nothing is selected, and Add stays disabled after
    /// Load.
    /// </summary>
    private void FillAllParametersListBox()
    {
      bool flag = this._allParameters != null && this._allParameters.Count > 0;
      if (flag)
      {
        this.ToMyListBoxItems().ToListBoxItems(this.listBoxParameters.Items);
      }
      bool flag2 = this.listBoxParameters.Items.Count > 0;
      if (flag2)
      {
        // The list box is sorted, so index 0 is the first name alphabetically, not the first item
        // of AllParameters.
        this.listBoxParameters.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Replaces the grid rows with the selected config's parts. A null or empty part list leaves
    /// the grid empty.
    /// </summary>
    private void FillSelectedParameters()
    {
      try
      {
        this.dataGridViewMark.Rows.Clear();
      }
      catch
      {
      }
      bool flag = this._selectedRenameConfig != null && this._selectedRenameConfig.RenameParts != null && this._selectedRenameConfig.RenameParts.Count > 0;
      if (flag)
      {
        // Rows are added in the stored order, which is the naming order.
        foreach (ParameterInfoRename part in this._selectedRenameConfig.RenameParts)
        {
          this.MarkPartToRow(part, -1);
        }
      }
    }

    /// <summary>
    /// The list parameter's own prefix and postfix become the new row's starting values. A Key that
    /// is not a ParameterInfoRename becomes null, and MarkPartToRow then throws when it reads
    /// part.ParameterInfo.
    /// </summary>
    private void AddParameterInfoForNaming()
    {
      // Every selected item is appended, including parameters already in the grid.
      foreach (MyListBoxItem myListBoxItem in this.listBoxParameters.SelectedItems)
      {
        this.MarkPartToRow(myListBoxItem.Key as ParameterInfoRename, -1);
      }
    }

    /// <summary>
    /// Rows are gathered into a list first, so removing them does not change the collection being
    /// looped over.
    /// </summary>
    private void RemoveParameterInfoFromNaming()
    {
      List<DataGridViewRow> selectedRows = DgvUtils.GetSelectedRows(this.dataGridViewMark);
      bool flag = selectedRows != null && selectedRows.Count > 0;
      if (flag)
      {
        foreach (DataGridViewRow row in selectedRows)
        {
          this.dataGridViewMark.Rows.Remove(row);
        }
      }
    }

    /// <summary>
    /// A row at index 0 is left in place.
    /// </summary>
    private void MoveUp()
    {
      foreach (DataGridViewRow dataGridViewRow in DgvUtils.GetSelectedRows(this.dataGridViewMark))
      {
        bool flag = dataGridViewRow.Index >= 1;
        if (flag)
        {
          // Inserting one slot above pushes the original down by one before it is removed. With
          // rows A, B, C and B at 1, inserting at 0 gives B', A, B, C, and the removal leaves B',
          // A, C.
          int num = dataGridViewRow.Index - 1;
          // The row is rebuilt from its cells, so prefix and suffix edits travel with the moved
          // copy.
          ParameterInfoRename part = this.RowToMarkPart(dataGridViewRow);
          this.MarkPartToRow(part, num);
          // The copy is selected before the original goes, so the selection stays on the moved
          // row.
          this.SelectRow(num);
          this.dataGridViewMark.Rows.Remove(dataGridViewRow);
        }
      }
    }

    private void MoveDown()
    {
      foreach (DataGridViewRow dataGridViewRow in DgvUtils.GetSelectedRows(this.dataGridViewMark))
      {
        // Skips the last row. With three rows only indexes 0 and 1 pass, and index 1 inserts at 3,
        // which is the end of the grid.
        bool flag = dataGridViewRow.Index <= this.dataGridViewMark.Rows.Count - 2;
        if (flag)
        {
          // The original row still holds its slot when the copy goes in, so inserting at Index + 2
          // lands the copy below the next row. Removing the original then shifts it up one. With
          // rows A, B, C and A at 0, inserting at 2 gives A, B, A', C, and the removal leaves B,
          // A', C.
          int num = dataGridViewRow.Index + 2;
          ParameterInfoRename part = this.RowToMarkPart(dataGridViewRow);
          this.MarkPartToRow(part, num);
          this.SelectRow(num);
          this.dataGridViewMark.Rows.Remove(dataGridViewRow);
        }
      }
    }

    /// <summary>
    /// Because MultiSelect is off, this one cell becomes the whole selection.
    /// </summary>
    private void SelectRow(int index)
    {
      // Column 2 is the suffix column. This index is positional and must follow the column order
      // set in InitializeComponent.
      this.dataGridViewMark.Rows[index].Cells[2].Selected = true;
    }

    /// <summary>
    /// insertAt may equal Rows.Count, which appends, and MoveDown relies on this for its last valid
    /// row.
    /// </summary>
    private void MarkPartToRow(ParameterInfoRename part, int insertAt = -1)
    {
      int num = insertAt;
      bool flag = num < 0;
      if (flag)
      {
        // A negative insertAt appends after the last row.
        num = this.dataGridViewMark.Rows.Count;
      }
      // The value order must match the column order: name, prefix, suffix, then the ParameterInfo
      // kept in the hidden column. RowToMarkPart reads cells by column name, so only this array
      // depends on position.
      this.dataGridViewMark.Rows.Insert(num, new object[]
      {
        part.ParameterInfo.Name,
        part.Prefix,
        part.Postfix,
        part.ParameterInfo
      });
    }

    /// <summary>
    /// The name column is not read, because the name comes back through the ParameterInfo. The
    /// suffix cell becomes the part's postfix.
    /// </summary>
    private ParameterInfoRename RowToMarkPart(DataGridViewRow row)
    {
      return new ParameterInfoRename((string)row.Cells[this.DataGridViewTextBoxColumnPrefix.Name].Value,
        (string)row.Cells[this.DataGridViewTextBoxColumnSuffix.Name].Value,
        (ParameterInfo)row.Cells[this.DataGridViewTextBoxColumnParameter.Name].Value);
    }

    /// <summary>
    /// Add is enabled only while at least one list item is selected.
    /// </summary>
    private void RefreshAddButtonState()
    {
      this.buttonAddItem.Enabled = (this.listBoxParameters.SelectedItems.Count > 0);
    }

    /// <summary>
    /// Parts come out in grid order, top row first.
    /// </summary>
    private List<ParameterInfoRename> GetPartsFromDataGridView()
    {
      // An empty grid gives an empty list, never null, so Save As can store a config with no
      // parts, whereas Save refuses an empty grid.
      List<ParameterInfoRename> list = new List<ParameterInfoRename>();
      bool flag = this.dataGridViewMark.Rows != null && this.dataGridViewMark.Rows.Count > 0;
      if (flag)
      {
        foreach (DataGridViewRow row in this.dataGridViewMark.Rows)
        {
          ParameterInfoRename parameterInfoRename = this.RowToMarkPart(row);
          bool flag2 = parameterInfoRename != null;
          if (flag2)
          {
            list.Add(parameterInfoRename);
          }
        }
      }
      return list;
    }

    /// <summary>
    /// Disposes the designer container before the base form.
    /// </summary>
    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      bool flag = disposing && this.components != null;
      if (flag)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a three-column, eight-row layout: the configurations box across the top, the
    /// parameter list on the left, Add and Remove in the middle, and the part grid on the right,
    /// with the move buttons and OK/Cancel below it. The grid columns carry DataPropertyName
    /// values, but rows are inserted by value in MarkPartToRow.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FormNamingConfiguration));
      this.tableLayoutPanelMain = new TableLayoutPanel();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.buttonOk = new Button();
      this.buttonCancel = new Button();
      this.dataGridViewMark = new DataGridView();
      this.DataGridViewTextBoxColumnParameterName = new DataGridViewTextBoxColumn();
      this.DataGridViewTextBoxColumnPrefix = new DataGridViewTextBoxColumn();
      this.DataGridViewTextBoxColumnSuffix = new DataGridViewTextBoxColumn();
      this.DataGridViewTextBoxColumnParameter = new DataGridViewTextBoxColumn();
      this.listBoxParameters = new ListBox();
      this.buttonRemoveItem = new Button();
      this.buttonAddItem = new Button();
      this.LabelAvailableParameters = new Label();
      this.TableLayoutPanelMove = new TableLayoutPanel();
      this.buttonMoveUp = new Button();
      this.buttonMoveDown = new Button();
      this.groupBoxConfigurations = new GroupBox();
      this.smConfigurationControl = new SMConfigurationControl();
      this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
      this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
      this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
      this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
      this.tableLayoutPanelMain.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      ((ISupportInitialize)this.dataGridViewMark).BeginInit();
      this.TableLayoutPanelMove.SuspendLayout();
      this.groupBoxConfigurations.SuspendLayout();
      base.SuspendLayout();
      this.tableLayoutPanelMain.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
      this.tableLayoutPanelMain.ColumnCount = 3;
      this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35f));
      this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65f));
      this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel1, 2, 7);
      this.tableLayoutPanelMain.Controls.Add(this.dataGridViewMark, 2, 2);
      this.tableLayoutPanelMain.Controls.Add(this.listBoxParameters, 0, 2);
      this.tableLayoutPanelMain.Controls.Add(this.buttonRemoveItem, 1, 4);
      this.tableLayoutPanelMain.Controls.Add(this.buttonAddItem, 1, 3);
      this.tableLayoutPanelMain.Controls.Add(this.LabelAvailableParameters, 0, 1);
      this.tableLayoutPanelMain.Controls.Add(this.TableLayoutPanelMove, 2, 6);
      this.tableLayoutPanelMain.Controls.Add(this.groupBoxConfigurations, 0, 0);
      this.tableLayoutPanelMain.Location = new Point(12, 12);
      this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
      this.tableLayoutPanelMain.RowCount = 8;
      this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 60f));
      this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
      this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
      this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      this.tableLayoutPanelMain.Size = new System.Drawing.Size(672, 263);
      this.tableLayoutPanelMain.TabIndex = 25;
      this.tableLayoutPanel1.Anchor = AnchorStyles.Right;
      this.tableLayoutPanel1.AutoSize = true;
      this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
      this.tableLayoutPanel1.Controls.Add(this.buttonOk, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 0);
      this.tableLayoutPanel1.Location = new Point(500, 234);
      this.tableLayoutPanel1.Margin = new Padding(0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 1;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 29f));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(172, 29);
      this.tableLayoutPanel1.TabIndex = 26;
      this.buttonOk.Anchor = AnchorStyles.None;
      this.buttonOk.AutoSize = true;
      this.buttonOk.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.buttonOk.Location = new Point(3, 3);
      this.buttonOk.MaximumSize = new System.Drawing.Size(0, 21);
      this.buttonOk.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Size = new System.Drawing.Size(80, 23);
      this.buttonOk.TabIndex = 16;
      this.buttonOk.Text = "OK";
      this.buttonOk.UseVisualStyleBackColor = true;
      this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
      this.buttonCancel.Anchor = AnchorStyles.None;
      this.buttonCancel.AutoSize = true;
      this.buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.buttonCancel.Location = new Point(89, 3);
      this.buttonCancel.MaximumSize = new System.Drawing.Size(0, 21);
      this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(80, 23);
      this.buttonCancel.TabIndex = 17;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
      this.dataGridViewMark.AllowUserToAddRows = false;
      this.dataGridViewMark.AllowUserToDeleteRows = false;
      this.dataGridViewMark.AllowUserToResizeRows = false;
      this.dataGridViewMark.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
      this.dataGridViewMark.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridViewMark.BackgroundColor = SystemColors.Window;
      this.dataGridViewMark.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridViewMark.Columns.AddRange(new DataGridViewColumn[]
      {
        this.DataGridViewTextBoxColumnParameterName,
        this.DataGridViewTextBoxColumnPrefix,
        this.DataGridViewTextBoxColumnSuffix,
        this.DataGridViewTextBoxColumnParameter
      });
      this.dataGridViewMark.EditMode = DataGridViewEditMode.EditOnEnter;
      this.dataGridViewMark.Location = new Point(294, 76);
      this.dataGridViewMark.MultiSelect = false;
      this.dataGridViewMark.Name = "dataGridViewMark";
      this.dataGridViewMark.RowHeadersVisible = false;
      this.tableLayoutPanelMain.SetRowSpan(this.dataGridViewMark, 4);
      this.dataGridViewMark.RowTemplate.Height = 19;
      this.dataGridViewMark.SelectionMode = DataGridViewSelectionMode.CellSelect;
      this.dataGridViewMark.ShowCellToolTips = false;
      this.dataGridViewMark.Size = new System.Drawing.Size(375, 126);
      this.dataGridViewMark.TabIndex = 24;
      this.dataGridViewMark.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridViewMark_CellDoubleClick);
      this.DataGridViewTextBoxColumnParameterName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.DataGridViewTextBoxColumnParameterName.DataPropertyName = "ParameterName";
      this.DataGridViewTextBoxColumnParameterName.HeaderText = "Parameter Name";
      this.DataGridViewTextBoxColumnParameterName.Name = "DataGridViewTextBoxColumnParameterName";
      this.DataGridViewTextBoxColumnParameterName.ReadOnly = true;
      this.DataGridViewTextBoxColumnParameterName.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.DataGridViewTextBoxColumnPrefix.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
      this.DataGridViewTextBoxColumnPrefix.DataPropertyName = "Prefix";
      this.DataGridViewTextBoxColumnPrefix.HeaderText = "Prefix";
      this.DataGridViewTextBoxColumnPrefix.Name = "DataGridViewTextBoxColumnPrefix";
      this.DataGridViewTextBoxColumnPrefix.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.DataGridViewTextBoxColumnPrefix.Width = 39;
      this.DataGridViewTextBoxColumnSuffix.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
      this.DataGridViewTextBoxColumnSuffix.DataPropertyName = "Suffix";
      this.DataGridViewTextBoxColumnSuffix.HeaderText = "Suffix";
      this.DataGridViewTextBoxColumnSuffix.Name = "DataGridViewTextBoxColumnSuffix";
      this.DataGridViewTextBoxColumnSuffix.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.DataGridViewTextBoxColumnSuffix.Width = 39;
      this.DataGridViewTextBoxColumnParameter.DataPropertyName = "Parameter";
      this.DataGridViewTextBoxColumnParameter.HeaderText = "Parameter";
      this.DataGridViewTextBoxColumnParameter.Name = "DataGridViewTextBoxColumnParameter";
      this.DataGridViewTextBoxColumnParameter.ReadOnly = true;
      this.DataGridViewTextBoxColumnParameter.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.DataGridViewTextBoxColumnParameter.Visible = false;
      this.listBoxParameters.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
      this.listBoxParameters.IntegralHeight = false;
      this.listBoxParameters.Location = new Point(3, 76);
      this.listBoxParameters.Name = "listBoxParameters";
      this.tableLayoutPanelMain.SetRowSpan(this.listBoxParameters, 4);
      this.listBoxParameters.SelectionMode = SelectionMode.MultiExtended;
      this.listBoxParameters.Size = new System.Drawing.Size(199, 126);
      this.listBoxParameters.Sorted = true;
      this.listBoxParameters.TabIndex = 16;
      this.listBoxParameters.Click += new EventHandler(this.listBoxParameters_Click);
      this.listBoxParameters.DoubleClick += new EventHandler(this.listBoxParameters_DoubleClick);
      this.buttonRemoveItem.Anchor = AnchorStyles.None;
      this.buttonRemoveItem.AutoSize = true;
      this.buttonRemoveItem.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.buttonRemoveItem.Location = new Point(208, 142);
      this.buttonRemoveItem.MaximumSize = new System.Drawing.Size(0, 21);
      this.buttonRemoveItem.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonRemoveItem.Name = "buttonRemoveItem";
      this.buttonRemoveItem.Size = new System.Drawing.Size(80, 23);
      this.buttonRemoveItem.TabIndex = 15;
      this.buttonRemoveItem.Text = "<-- Remove";
      this.buttonRemoveItem.UseVisualStyleBackColor = true;
      this.buttonRemoveItem.Click += new EventHandler(this.buttonRemoveItem_Click);
      this.buttonAddItem.Anchor = AnchorStyles.None;
      this.buttonAddItem.AutoSize = true;
      this.buttonAddItem.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.buttonAddItem.Location = new Point(208, 113);
      this.buttonAddItem.MaximumSize = new System.Drawing.Size(0, 21);
      this.buttonAddItem.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonAddItem.Name = "buttonAddItem";
      this.buttonAddItem.Size = new System.Drawing.Size(80, 23);
      this.buttonAddItem.TabIndex = 14;
      this.buttonAddItem.Text = "Add -->";
      this.buttonAddItem.UseVisualStyleBackColor = true;
      this.buttonAddItem.Click += new EventHandler(this.buttonAddItem_Click);
      this.LabelAvailableParameters.Anchor = AnchorStyles.Left;
      this.LabelAvailableParameters.AutoSize = true;
      this.LabelAvailableParameters.Location = new Point(3, 60);
      this.LabelAvailableParameters.Name = "LabelAvailableParameters";
      this.LabelAvailableParameters.Size = new System.Drawing.Size(108, 13);
      this.LabelAvailableParameters.TabIndex = 17;
      this.LabelAvailableParameters.Text = "Available parameters:";
      this.TableLayoutPanelMove.Anchor = AnchorStyles.Left;
      this.TableLayoutPanelMove.AutoSize = true;
      this.TableLayoutPanelMove.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.TableLayoutPanelMove.ColumnCount = 2;
      this.TableLayoutPanelMove.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
      this.TableLayoutPanelMove.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
      this.TableLayoutPanelMove.Controls.Add(this.buttonMoveUp, 0, 0);
      this.TableLayoutPanelMove.Controls.Add(this.buttonMoveDown, 1, 0);
      this.TableLayoutPanelMove.Location = new Point(291, 205);
      this.TableLayoutPanelMove.Margin = new Padding(0);
      this.TableLayoutPanelMove.Name = "TableLayoutPanelMove";
      this.TableLayoutPanelMove.RowCount = 1;
      this.TableLayoutPanelMove.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      this.TableLayoutPanelMove.RowStyles.Add(new RowStyle(SizeType.Absolute, 29f));
      this.TableLayoutPanelMove.Size = new System.Drawing.Size(172, 29);
      this.TableLayoutPanelMove.TabIndex = 0;
      this.buttonMoveUp.Anchor = AnchorStyles.None;
      this.buttonMoveUp.AutoSize = true;
      this.buttonMoveUp.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.buttonMoveUp.Location = new Point(3, 3);
      this.buttonMoveUp.MaximumSize = new System.Drawing.Size(0, 21);
      this.buttonMoveUp.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonMoveUp.Name = "buttonMoveUp";
      this.buttonMoveUp.Size = new System.Drawing.Size(80, 23);
      this.buttonMoveUp.TabIndex = 16;
      this.buttonMoveUp.Text = "Move Up";
      this.buttonMoveUp.UseVisualStyleBackColor = true;
      this.buttonMoveUp.Click += new EventHandler(this.buttonMoveUp_Click);
      this.buttonMoveDown.Anchor = AnchorStyles.None;
      this.buttonMoveDown.AutoSize = true;
      this.buttonMoveDown.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.buttonMoveDown.Location = new Point(89, 3);
      this.buttonMoveDown.MaximumSize = new System.Drawing.Size(0, 21);
      this.buttonMoveDown.MinimumSize = new System.Drawing.Size(80, 23);
      this.buttonMoveDown.Name = "buttonMoveDown";
      this.buttonMoveDown.Size = new System.Drawing.Size(80, 23);
      this.buttonMoveDown.TabIndex = 17;
      this.buttonMoveDown.Text = "Move Down";
      this.buttonMoveDown.UseVisualStyleBackColor = true;
      this.buttonMoveDown.Click += new EventHandler(this.buttonMoveDown_Click);
      this.tableLayoutPanelMain.SetColumnSpan(this.groupBoxConfigurations, 3);
      this.groupBoxConfigurations.Controls.Add(this.smConfigurationControl);
      this.groupBoxConfigurations.Location = new Point(3, 3);
      this.groupBoxConfigurations.Name = "groupBoxConfigurations";
      this.groupBoxConfigurations.Size = new System.Drawing.Size(666, 54);
      this.groupBoxConfigurations.TabIndex = 27;
      this.groupBoxConfigurations.TabStop = false;
      this.groupBoxConfigurations.Text = "Configurations";
      this.smConfigurationControl.AutoSize = true;
      this.smConfigurationControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.smConfigurationControl.Location = new Point(7, 20);
      this.smConfigurationControl.Margin = new Padding(0);
      this.smConfigurationControl.Name = "smConfigurationControl";
      this.smConfigurationControl.Size = new System.Drawing.Size(616, 27);
      this.smConfigurationControl.TabIndex = 0;
      this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.dataGridViewTextBoxColumn1.DataPropertyName = "ParameterName";
      this.dataGridViewTextBoxColumn1.HeaderText = "Parameter Name";
      this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
      this.dataGridViewTextBoxColumn1.ReadOnly = true;
      this.dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
      this.dataGridViewTextBoxColumn2.DataPropertyName = "Prefix";
      this.dataGridViewTextBoxColumn2.HeaderText = "Prefix";
      this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
      this.dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.dataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
      this.dataGridViewTextBoxColumn3.DataPropertyName = "Suffix";
      this.dataGridViewTextBoxColumn3.HeaderText = "Suffix";
      this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
      this.dataGridViewTextBoxColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.dataGridViewTextBoxColumn4.DataPropertyName = "Parameter";
      this.dataGridViewTextBoxColumn4.HeaderText = "Parameter";
      this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
      this.dataGridViewTextBoxColumn4.ReadOnly = true;
      this.dataGridViewTextBoxColumn4.SortMode = DataGridViewColumnSortMode.NotSortable;
      this.dataGridViewTextBoxColumn4.Visible = false;
      base.AutoScaleDimensions = new SizeF(6f, 13f);
      base.AutoScaleMode = AutoScaleMode.Font;
      base.ClientSize = new System.Drawing.Size(696, 280);
      base.Controls.Add(this.tableLayoutPanelMain);
      base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
      base.Name = "FormNamingConfiguration";
      base.ShowIcon = false;
      this.Text = "Type Naming Configuration";
      base.Load += new EventHandler(this.FormNamingConfiguration_Load);
      this.tableLayoutPanelMain.ResumeLayout(false);
      this.tableLayoutPanelMain.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((ISupportInitialize)this.dataGridViewMark).EndInit();
      this.TableLayoutPanelMove.ResumeLayout(false);
      this.TableLayoutPanelMove.PerformLayout();
      this.groupBoxConfigurations.ResumeLayout(false);
      this.groupBoxConfigurations.PerformLayout();
      base.ResumeLayout(false);
    }
  }
}
