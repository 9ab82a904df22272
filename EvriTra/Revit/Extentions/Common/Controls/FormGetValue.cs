/*
 * Shows a small dialog with a prompt and a text box for one value. OK checks the text against
 * InvalidStringValues and then converts it to the requested type. On a match or a failed
 * conversion, a warning is shown and the dialog stays open. Otherwise ReturnValue gets the raw
 * text, ReturnObject gets the converted value, and the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Asks for one value of the given type; OK is accepted only for text that converts to the type
    /// and is not one of InvalidStringValues.
    /// </summary>
    public class FormGetValue : Form
    {
        private readonly Type _valueType;
        private readonly Label labelPrompt;
        private readonly Button buttonOK;
        private readonly Button buttonCancel;

        public TextBox TexBoxValue { get; }

        public List<string> InvalidStringValues { get; set; }

        public string ReturnValue { get; private set; }

        public object ReturnObject { get; private set; }

        public FormGetValue(string caption, Type valueType)
            : this(caption, valueType, string.Empty)
        {
        }

        public FormGetValue(string caption, Type valueType, string prompt)
        {
            _valueType = valueType;
            Text = caption;
            Width = 360;
            Height = 150;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            labelPrompt = new Label { Text = prompt, AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(3) };
            TexBoxValue = new TextBox { Dock = DockStyle.Top, Name = "textBoxValue" };
            // Unlike Cancel, this button has no DialogResult, so the dialog closes only when
            // buttonOK_Click sets it after the checks pass.
            buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK"), AutoSize = true };
            buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel"), DialogResult = DialogResult.Cancel, AutoSize = true };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            Controls.Add(buttons);
            Controls.Add(TexBoxValue);
            // Added last, the prompt label docks topmost, above the text box.
            Controls.Add(labelPrompt);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            buttonOK.Click += buttonOK_Click;
            Shown += (s, e) => ActiveControl = TexBoxValue;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string text = TexBoxValue.Text;
            // This is an exact, case-sensitive match on the raw text, and a null list skips the
            // check.
            if (InvalidStringValues != null && InvalidStringValues.Contains(text))
            {
                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageValueAlreadyExists", "{0}"), text), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // A null type or string keeps the text unchanged. Any other type is parsed by its
                // TypeDescriptor converter, so for int "12" gives 12, while "abc" throws and lands
                // in the catch.
                ReturnObject = _valueType == null || _valueType == typeof(string) ? text : TypeDescriptor.GetConverter(_valueType).ConvertFromString(text);
            }
            catch (Exception)
            {
                MessageBox.Show(Ac.Mui.Localization.GetString("messageInvalidValue"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Reached only on success, so both results keep their earlier values after a rejected
            // attempt.
            ReturnValue = text;
            DialogResult = DialogResult.OK;
        }
    }
}
