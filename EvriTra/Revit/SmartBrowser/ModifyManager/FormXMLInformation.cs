/*
 * Shows and edits the save metadata held in an XmlInformation (company, people, dates,
 * descriptions), with an optional job history panel. A caller supplies the object through the
 * constructor or property, calls AssignInitialData to fill the boxes, and may call
 * InitializeHistoryControl before showing the form. The Load handler narrows the form when the
 * history panel is hidden. On OK the required person field is checked, the entries are copied back
 * into the object (which is created if null), and the form closes with DialogResult.OK. Cancel
 * closes the form without writing anything.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using EvriTra.Utilities;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class FormXMLInformation : Form
    {
        private XmlInformation _xmlInformation;
        public XmlInformation XmlInformation
        {
            get { return _xmlInformation; }
            set { _xmlInformation = value; }
        }
        public TextBox TextBoxCompanyName { get => textBoxCompanyName; set => textBoxCompanyName = value; }
        public TextBox TextBoxPersonCreated { get => textBoxPersonCreated; set => textBoxPersonCreated = value; }
        public TextBox TextBoxPersonModified { get => textBoxPersonModified; set => textBoxPersonModified = value; }
        public TextBox TextBoxDateCreated { get => textBoxDateCreated; set => textBoxDateCreated = value; }
        public TextBox TextBoxDateModified { get => textBoxDateModified; set => textBoxDateModified = value; }
        public TextBox TextBoxShortDescription { get => textBoxShortDescription; set => textBoxShortDescription = value; }
        public RichTextBox RichTextBoxDescription { get => richTextBoxDescription; set => richTextBoxDescription = value; }
        public Button ButtonOK { get => buttonOk; set => buttonOk = value; }
        /// <summary>
        /// Chooses which person box CheckIfFieldsAreNotEmpty requires: the creator box when true,
        /// the modifier box when false.
        /// </summary>
        public bool CreatingNewXML { get; set; }

        public bool ShowEdit;

        public FormXMLInformation()
        {
            InitializeComponent();
            Localization.SetControlsText(this);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the controls are built and localized before
        /// the object is stored.
        /// </summary>
        public FormXMLInformation(XmlInformation xmlInformation) : this()
        {
            _xmlInformation = xmlInformation;
        }

        private void FormXMLInformarion_Load(object sender, EventArgs e)
        {
            FormLocation.SetFormLocationByMouse(this);
            // The condition reduces to "panel is null or not visible". InitializeHistoryControl
            // sets Visible, so it must run before the form loads if the panel is to keep its
            // space.
            if (userControlJobHistory == null || userControlJobHistory != null && !userControlJobHistory.Visible)
            {
                // 159 is the designer width of userControlJobHistory, so the form shrinks by the
                // column the hidden panel would use.
                this.Width -= 159;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Data is only written and the dialog only closed after validation passes; otherwise
            // the form stays open with the user's input intact.
            if (CheckIfFieldsAreNotEmpty())
            {
                AssignData();
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(Localization.GetString("messagePleaseFillAllfields"), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private bool CheckIfFieldsAreNotEmpty()
        {
            // When editing with the modifier box enabled, only that box counts and the creator box
            // is not checked. Text is trimmed first, so a box holding only spaces counts as empty.
            if (!CreatingNewXML && textBoxPersonModified.Enabled)
            {
                if (!string.IsNullOrEmpty(textBoxPersonModified.Text.Trim()))
                {
                    return true;
                }
            }
            else if (!string.IsNullOrEmpty(textBoxPersonCreated.Text.Trim()))
            {
                return true;
            }
            return false;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void AssignData()
        {
            if (_xmlInformation == null)
            {
                // Creates the target when the form was built without one, so XmlInformation is
                // non-null after a successful OK.
                _xmlInformation = new XmlInformation();
            }
            this._xmlInformation.CompanyName = textBoxCompanyName.Text.Trim();
            this._xmlInformation.PersonCreated = textBoxPersonCreated.Text.Trim();
            _xmlInformation.PersonModified = textBoxPersonModified.Text.Trim();
            _xmlInformation.DateCreated = textBoxDateCreated.Text.Trim();
            this._xmlInformation.ModificationDescription = richTextBoxDescription.Text.Trim();
            this._xmlInformation.ShortDescription = textBoxShortDescription.Text.Trim();
            // Version is always overwritten with the current constant, whatever value the loaded
            // object held.
            this._xmlInformation.Version = SBGlobalConstants.XML_Version;
        }

        public void AssignInitialData()
        {
            // With no object set, every box keeps its designer default, which is empty.
            if (_xmlInformation != null)
            {
                this.textBoxCompanyName.Text = _xmlInformation.CompanyName?.Trim();
                this.textBoxPersonCreated.Text = _xmlInformation.PersonCreated?.Trim();
                this.textBoxPersonModified.Text = _xmlInformation.PersonModified?.Trim();
                this.textBoxDateCreated.Text = _xmlInformation.DateCreated?.Trim();
                if (!String.IsNullOrWhiteSpace(_xmlInformation.DateModified))
                {
                    this.textBoxDateModified.Text = _xmlInformation.DateModified.Trim();
                }
                else
                {
                    // When the stored modified date is missing or blank, the box shows the current
                    // time instead.
                    this.textBoxDateModified.Text = StringUtils.GetTimestampWithHoursAndMinutes(DateTime.Now, false);
                }
                this.textBoxShortDescription.Text = _xmlInformation.ShortDescription?.Trim();
                this.richTextBoxDescription.Text = _xmlInformation.ModificationDescription;
            }
        }
        /// <summary>
        /// The title is formatted with jobName even when the dictionary is null. In that case the
        /// panel and its label stay hidden.
        /// </summary>
        public void InitializeHistoryControl(string jobName, Dictionary<string,XmlInformation> xmlInformationsDic)
        {
            this.Text = string.Format(Localization.GetString("FormJobHistory"), jobName);
            if (xmlInformationsDic != null)
            {
                userControlJobHistory.Visible = true;
                labelJobHistory.Visible = true;
                labelJobHistory.Text = Localization.GetString("labelJobHistory");
                userControlJobHistory.XmlInformationsDic = xmlInformationsDic;
                // The back-reference and the dictionary are assigned before InitalizeData runs.
                userControlJobHistory.FormXMLInformation = this;
                userControlJobHistory.InitalizeData();
            }
        }
    }
}
