/*
 * Hosts an ElementFilterControlModify2 in a dialog with OK and Cancel. The constructor fills the
 * control from the filter and the saved choice. OK writes the control's current choice to the
 * filter's grouping file, and Cancel closes without saving.
 */
using System;
using System.Windows.Forms;
using EvriTra.Revit.Extentions.Common.Controls.DataSerializations;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The grouping dialog of a browser; OK saves the choice into the filter's grouping file.
    /// </summary>
    public class FormConfgirueFilterModify2 : Form
    {
        /// <summary>
        /// Kept so the OK handler knows which grouping file to write.
        /// </summary>
        private readonly ElementFilter _filter;
        public ElementFilterControlModify2 ElementFilterControl;
        private Button buttonOK;
        private Button buttonCancel;

        public FormConfgirueFilterModify2(ElementFilter filter, ElementFilterSelected filterSelected, string caption)
            : this(filter, filterSelected, caption, new ElementFilterControlModify2())
        {
        }

        /// <summary>
        /// A caller can pass its own control, such as a subclass, and the shorter constructor
        /// passes a plain one.
        /// </summary>
        public FormConfgirueFilterModify2(ElementFilter filter, ElementFilterSelected filterSelected, string caption, ElementFilterControlModify2 filterControl)
        {
            _filter = filter;
            Text = caption;
            Width = 360;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;
            ElementFilterControl = filterControl;
            ElementFilterControl.Dock = DockStyle.Fill;
            buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK"), DialogResult = DialogResult.OK, AutoSize = true };
            buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel"), DialogResult = DialogResult.Cancel, AutoSize = true };
            // Right-to-left flow puts Cancel, added first, at the right edge with OK to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            Controls.Add(ElementFilterControl);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            buttonOK.Click += buttonOK_Click;
            ElementFilterControl.Initialize(filter, filterSelected);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The button's DialogResult closes the dialog with OK. Saving happens only here, so
            // Cancel leaves the grouping file unchanged.
            _filter.SerializeSelected(ElementFilterControl.GetSelected());
        }
    }
}
