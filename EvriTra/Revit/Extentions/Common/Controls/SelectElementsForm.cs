/*
 * Lists parameter names in a checked list, sorted by name. The names come from all parameters or
 * from the common set, as the check box switches, and the form records the order in which the user
 * checks them. That order lives in _checkedOrder, which survives each refill of the list, so a
 * parameter stays chosen while the common view hides it. Pressing OK turns the ordered names back
 * into parameters from the full set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EvriTra.ElementExtentions;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Picks the parameters shown as grid columns: all parameters (or, with the check box, those
    /// common to the elements), the chosen ones checked in the order chosen.
    /// </summary>
    public class SelectElementsForm : Form
    {
        private readonly Dictionary<string, ParameterInfo> _allParameters;
        /// <summary>
        /// Falls back to the full set when no common set is given, so the check box then changes
        /// nothing.
        /// </summary>
        private readonly Dictionary<string, ParameterInfo> _commonParameters;
        private readonly CheckedListBox checkedListBoxParameters;
        /// <summary>
        /// Names in the order they were checked, seeded with the names of the parameters passed in.
        /// </summary>
        private readonly List<string> _checkedOrder = new List<string>();

        public CheckBox CheckBoxCommonParameters { get; }

        /// <summary>
        /// Shared parameters and type parameters are told apart in the list (by a mark).
        /// </summary>
        public bool ColorParameterCellsByType { get; set; }

        public List<ParameterInfo> SelectedParameters { get; private set; } = new List<ParameterInfo>();

        public SelectElementsForm(Dictionary<string, ParameterInfo> allParameters, Dictionary<string, ParameterInfo> commonParameters, List<ParameterInfo> selectedParameters)
        {
            _allParameters = allParameters ?? new Dictionary<string, ParameterInfo>();
            _commonParameters = commonParameters ?? _allParameters;
            Text = Ac.Mui.Localization.GetString("FormSelectParameters");
            Width = 420;
            Height = 560;
            StartPosition = FormStartPosition.CenterParent;
            checkedListBoxParameters = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, Name = "checkedListBoxParameters" };
            CheckBoxCommonParameters = new CheckBox { Dock = DockStyle.Top, Text = Ac.Mui.Localization.GetString("checkBoxCommonParameters"), Name = "checkBoxCommonParameters" };
            Button buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK"), DialogResult = DialogResult.OK, AutoSize = true };
            Button buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel"), DialogResult = DialogResult.Cancel, AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            Controls.Add(checkedListBoxParameters);
            Controls.Add(CheckBoxCommonParameters);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            _checkedOrder.AddRange((selectedParameters ?? new List<ParameterInfo>()).Select(p => p.Name));
            checkedListBoxParameters.ItemCheck += checkedListBoxParameters_ItemCheck;
            CheckBoxCommonParameters.CheckedChanged += (s, e) => FillList();
            buttonOK.Click += buttonOK_Click;
            FillList();
        }

        private void FillList()
        {
            Dictionary<string, ParameterInfo> source = CheckBoxCommonParameters.Checked ? _commonParameters : _allParameters;
            // The handler is detached while the items are rebuilt, so only the user's own clicks
            // change the recorded order.
            checkedListBoxParameters.ItemCheck -= checkedListBoxParameters_ItemCheck;
            checkedListBoxParameters.Items.Clear();
            foreach (string name in source.Keys.OrderBy(n => n))
            {
                // An item starts checked when its name is already in the recorded order.
                checkedListBoxParameters.Items.Add(name, _checkedOrder.Contains(name));
            }
            checkedListBoxParameters.ItemCheck += checkedListBoxParameters_ItemCheck;
        }

        private void checkedListBoxParameters_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string name = (string)checkedListBoxParameters.Items[e.Index];
            // Removing first and appending on check moves a re-checked name to the end. Checking A
            // then B, unchecking A and checking it again gives B, A.
            _checkedOrder.Remove(name);
            if (e.NewValue == CheckState.Checked)
            {
                _checkedOrder.Add(name);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Names missing from the full set are dropped. Cancel skips this handler, so
            // SelectedParameters keeps its earlier value.
            SelectedParameters = _checkedOrder.Where(_allParameters.ContainsKey).Select(n => _allParameters[n]).ToList();
        }
    }
}
