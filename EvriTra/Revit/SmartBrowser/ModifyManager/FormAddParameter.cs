/*
 * A modal dialog that turns user input into a new ParameterData for a modification job. The
 * constructor only sets up the window; InitForParameterAdd must be called before showing it,
 * because it creates the fields and wires up OK. OK passes the fields to CreateParameter. That
 * method trims and checks the name, refuses names the existing parameters already use and maps the
 * data type index and group label back to Revit type ids. On success the result is stored in
 * ParameterForCreation and the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using EvriTra.ElementUtils;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// Defines a new family parameter for the selected families of a job: name, type of data, group,
    /// instance or type, and its value. A name the families already use is refused.
    /// </summary>
    public class FormAddParameter : Form
    {
        /// <summary>
        /// List order is the data type combo's item order: CreateParameter reads the selected index
        /// straight into this list. The labels are shown as written, not localized.
        /// </summary>
        private static readonly List<KeyValuePair<string, ForgeTypeId>> DataTypes = new List<KeyValuePair<string, ForgeTypeId>>
        {
            new KeyValuePair<string, ForgeTypeId>("Text", SpecTypeId.String.Text),
            new KeyValuePair<string, ForgeTypeId>("Length", SpecTypeId.Length),
            new KeyValuePair<string, ForgeTypeId>("Number", SpecTypeId.Number),
            new KeyValuePair<string, ForgeTypeId>("Integer", SpecTypeId.Int),
            new KeyValuePair<string, ForgeTypeId>("Yes/No", SpecTypeId.Boolean.YesNo),
        };

        /// <summary>
        /// Only the keys (parameter names) are used, for the duplicate-name check; a null
        /// dictionary becomes an empty one, so no name is refused for being taken.
        /// </summary>
        private readonly Dictionary<string, List<ParameterData>> _existingParameters;
        private readonly Document _document;
        /// <summary>
        /// These fields stay null until InitForParameterAdd runs.
        /// </summary>
        public TextBox TextBoxName;
        public ComboBox ComboBoxDataType;
        public ComboBox ComboBoxGroup;
        public CheckBox CheckBoxInstance;
        public TextBox TextBoxValue;
        private Button buttonOK;

        /// <summary>
        /// The parameter to create, set when the form is confirmed.
        /// </summary>
        public ParameterData ParameterForCreation { get; private set; }

        public FormAddParameter(Dictionary<string, List<ParameterData>> existingParameters, Document document)
        {
            _existingParameters = existingParameters ?? new Dictionary<string, List<ParameterData>>();
            _document = document;
            Name = "FormAddParameter";
            Text = Localization.GetString("menuItemCreateFamilyParameters");
            Width = 380;
            Height = 280;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Builds the fields for a new parameter.
        /// </summary>
        public void InitForParameterAdd()
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 6, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            TextBoxName = new TextBox { Name = "textBoxName", Dock = DockStyle.Fill };
            ComboBoxDataType = new ComboBox { Name = "comboBoxDataType", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            ComboBoxDataType.Items.AddRange(DataTypes.Select(t => (object)t.Key).ToArray());
            // Text is the default data type.
            ComboBoxDataType.SelectedIndex = 0;
            ComboBoxGroup = new ComboBox { Name = "comboBoxGroup", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            // The group combo holds labels only; CreateParameter turns the chosen label back into
            // a group through the same standard group list.
            foreach (ForgeTypeId group in ParameterUtilsAc.GetListOfStandardGroupes())
            {
                ComboBoxGroup.Items.Add(LabelUtils.GetLabelForGroup(group));
            }
            ComboBoxGroup.SelectedItem = LabelUtils.GetLabelForGroup(GroupTypeId.IdentityData);
            CheckBoxInstance = new CheckBox { Name = "checkBoxInstance", Text = Localization.GetString("labelInstance", "Instance"), AutoSize = true };
            TextBoxValue = new TextBox { Name = "textBoxValue", Dock = DockStyle.Fill };
            AddRow(table, 0, Localization.GetString("labelParameterName", "Name"), TextBoxName);
            AddRow(table, 1, Localization.GetString("labelParameterType", "Type of data"), ComboBoxDataType);
            AddRow(table, 2, Localization.GetString("labelParameterGroup", "Group"), ComboBoxGroup);
            AddRow(table, 3, string.Empty, CheckBoxInstance);
            AddRow(table, 4, Localization.GetString("labelParameterValue", "Value"), TextBoxValue);
            buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("buttonOK"), AutoSize = true };
            // Cancel closes the dialog through its DialogResult alone. OK has none, so the dialog
            // stays open until buttonOK_Click accepts the input.
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel"), DialogResult = DialogResult.Cancel, AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            // With right-to-left flow the first control added sits rightmost: Cancel on the right,
            // OK to its left.
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            Controls.Add(table);
            Controls.Add(buttons);
            // Enter runs the OK check and Esc cancels.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            buttonOK.Click += buttonOK_Click;
        }

        private static void AddRow(TableLayoutPanel table, int row, string caption, Control control)
        {
            // Captions go in the auto-sized first column and fields in the stretched second one;
            // the check box row has an empty caption.
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            table.Controls.Add(control, 1, row);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // SelectedItem is null when no group is selected, and that null label goes to the
            // group lookup.
            ParameterData parameterData = CreateParameter(TextBoxName.Text, ComboBoxDataType.SelectedIndex, (string)ComboBoxGroup.SelectedItem, CheckBoxInstance.Checked, TextBoxValue.Text, out string message);
            if (parameterData == null)
            {
                // A null message means the name check has already told the user, so nothing more
                // is shown and the dialog stays open.
                if (message != null)
                {
                    MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return;
            }
            ParameterForCreation = parameterData;
            // Setting DialogResult on a modal form closes it; the caller reads
            // ParameterForCreation after that.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The new parameter, or null with the reason (none when the name check told the user).
        /// </summary>
        public ParameterData CreateParameter(string name, int dataTypeIndex, string groupLabel, bool isInstance, string value, out string message)
        {
            message = null;
            // A null name becomes empty, and spaces around the name are removed before any check.
            name = (name ?? string.Empty).Trim();
            if (!FamilySymbolUtilities.CheckForValidName(name, Visible, Localization.GetString("messageEmptyName"), Localization.GetString("messageValidSymbols")))
            {
                // When the form is not shown, the empty-name message is returned whichever name
                // rule failed.
                message = Visible ? null : Localization.GetString("messageEmptyName");
                return null;
            }
            // The comparison ignores case: "width" is refused when "Width" exists.
            if (_existingParameters.Keys.Any(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)))
            {
                message = string.Format(Localization.GetString("messageParameterExists", "{0}"), name);
                return null;
            }
            // Math.Max turns index -1 (no selection) into 0, so the data type falls back to Text.
            ForgeTypeId dataType = DataTypes[Math.Max(0, dataTypeIndex)].Value;
            // An unknown or missing label falls back to Identity Data.
            ForgeTypeId group = ParameterUtilsAc.FindParameterBuiltInGroup(ParameterUtilsAc.GetListOfStandardGroupes(), groupLabel, GroupTypeId.IdentityData);
            // Storage follows the data type: Text is String, Integer and Yes/No are Integer, and
            // Length and Number are Double. An empty value marks the parameter as having no
            // changed value.
            return new ParameterData(name, value ?? string.Empty, isInstance, false)
            {
                BuiltInParameterType = dataType,
                BuiltInParamGroup = group,
                ParameterGroup = LabelUtils.GetLabelForGroup(group),
                BuiltInStorageType = dataType == SpecTypeId.String.Text ? StorageType.String
                                   : dataType == SpecTypeId.Int || dataType == SpecTypeId.Boolean.YesNo ? StorageType.Integer : StorageType.Double,
                IsFamilyParameter = false,
                isShared = false,
                // A type's value the editor may change (applying a job sets these).
                Name = SBGlobalConstants.Family_Button_Editable,
                // Apply creates the family parameters of this status.
                parameterState = new ParamInfoForModifyState { parameterStatus = ActionStatus.FormulaAdd, newParameter = true, changedValue = !string.IsNullOrEmpty(value) }
            };
        }
    }
}
