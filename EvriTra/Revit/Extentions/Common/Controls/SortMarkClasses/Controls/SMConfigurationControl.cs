/*
 * A fixed-height row holding a configuration drop-down and four buttons, laid out left to right
 * without wrapping. The controls are public so the owning form can fill the list and attach
 * handlers.
 */
using System.Windows.Forms;

namespace EvriTra.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
    /// <summary>
    /// The saved-configuration row of a form: the list of configurations and the buttons that
    /// manage them. The form wires the handlers.
    /// </summary>
    public class SMConfigurationControl : UserControl
    {
        public ComboBox comboBoxConfigurations;
        public Button buttonSaveAs;
        public Button buttonSave;
        public Button buttonRename;
        public Button buttonDelete;

        public SMConfigurationControl()
        {
            // DropDownList lets the user pick only an existing entry, never type one.
            comboBoxConfigurations = new ComboBox { Name = "comboBoxConfigurations", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            buttonSaveAs = new Button { Name = "buttonSaveAs", AutoSize = true };
            buttonSave = new Button { Name = "buttonSave", AutoSize = true };
            buttonRename = new Button { Name = "buttonRename", AutoSize = true };
            buttonDelete = new Button { Name = "buttonDelete", AutoSize = true };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.AddRange(new Control[] { comboBoxConfigurations, buttonSaveAs, buttonSave, buttonRename, buttonDelete });
            Controls.Add(panel);
            Height = 34;
            // Runs after every child is added, so the localization sees the whole row.
            Ac.Mui.Localization.SetControlsText(this);
        }
    }
}
