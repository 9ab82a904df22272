/*
 * Lists saved XML information entries by key and, when one is picked, loads it into the linked
 * FormXMLInformation. Callers set FormXMLInformation and XmlInformationsDic first, then call
 * InitalizeData to fill the list and select the first key.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class UserControlJobHistory : UserControl
    {
        #region Fields
        private FormXMLInformation _formXMLInformation;
        private Dictionary<string, XmlInformation> _xmlInformationsDic;
        #endregion Fields

        #region Constructors
        public UserControlJobHistory()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Properties
        public FormXMLInformation FormXMLInformation
        {
            set
            {
                _formXMLInformation = value;
            }
        }

        public Dictionary<string, XmlInformation> XmlInformationsDic
        {
            set
            {
                _xmlInformationsDic = value;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Acts only when both the form and the dictionary are set. The selected text is looked up
        /// as a dictionary key, and its entry is assigned to the form before AssignInitialData
        /// refreshes it.
        /// </summary>
        private void listBoxHistory_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_formXMLInformation != null &&
                _xmlInformationsDic != null && _xmlInformationsDic.Count > 0)
            {
                if (_xmlInformationsDic.ContainsKey(listBoxHistory.SelectedItem.ToString()))
                {
                    _formXMLInformation.XmlInformation = _xmlInformationsDic[listBoxHistory.SelectedItem.ToString()];
                    _formXMLInformation.AssignInitialData();
                }
            }
        }

        /// <summary>
        /// Fills the list in ascending key order and skips keys already present, so repeat calls
        /// add only new ones. It then selects index 0, and that selection change fires the handler
        /// above and loads the first entry.
        /// </summary>
        internal void InitalizeData()
        {
            if (_xmlInformationsDic != null && _xmlInformationsDic.Count > 0)
            {
                _xmlInformationsDic = _xmlInformationsDic
                    .OrderBy(x => x.Key)
                    .ToDictionary(x => x.Key, x => x.Value);

                foreach (KeyValuePair<string, XmlInformation> keyValuePair in _xmlInformationsDic)
                {
                    if (!listBoxHistory.Items.Contains(keyValuePair.Key))
                    {
                        listBoxHistory.Items.Add(keyValuePair.Key);
                    }
                }

                if (listBoxHistory.Items != null && listBoxHistory.Items.Count > 0)
                {
                    listBoxHistory.SelectedIndex = 0;
                }
            }
        }
        #endregion Methods
    }
}
