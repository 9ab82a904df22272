/*
 * Describes one field the family tree view can group by, stored as XML attributes, and raises
 * PropertyChanged when its selection flag changes so bound UI refreshes. Built-in fields carry a
 * multilingual code and show a localized caption through Name, while entries flagged
 * IsTypeParameter show their raw FilterFieldName. ConvertToTreeViewConfiguration turns parameter
 * names into such entries, which the configuration manager merges with saved and default fields.
 */
using EvriTra.Utilities.Comparers;
using EvriTra.Utilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Ac.Mui;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    /// <summary>
    ///     Tree View Configuration data
    /// </summary>
    [XmlInclude(typeof (TreeConfigurationSettings))]
    public class TreeViewConfigurationData : INotifyPropertyChanged
    {
        private string _mlCode = string.Empty;
        private bool _filterFieldSelected;

        /// <summary>
        ///     Field Name (Category, Folder, Host Type etc.)
        /// </summary>
        [XmlAttribute]
        public string FilterFieldName = string.Empty;

        /// <summary>
        ///     Multilingual Code
        /// </summary>
        [XmlAttribute]
        public string MlCode
        {
            // A blank stored code falls back to FilterFieldName, so an entry built only from a
            // parameter name "Width" reports MlCode "Width"; the manager matches built-in fields
            // by this value.
            get { return string.IsNullOrWhiteSpace(_mlCode) && !string.IsNullOrWhiteSpace(FilterFieldName) ? FilterFieldName : _mlCode; }
            set { _mlCode = value; }
        }

        [XmlAttribute]
        public bool FilterFieldSelected
        {
            get { return _filterFieldSelected; }
            // The event fires on every assignment, even when the value is unchanged, and the name
            // string must match the property for bindings to react.
            set
            {
                _filterFieldSelected = value;
                OnPropertyChanged("FilterFieldSelected");
            }
        }

        /// <summary>
        /// Marks entries built from parameter names; Name shows FilterFieldName for them, and the
        /// merge keeps or removes them by that name.
        /// </summary>
        [XmlAttribute]
        public bool IsTypeParameter;

        /// <summary>
        /// Default Text
        /// </summary>
        [XmlAttribute]
        public string DefaultText = "";

        /// <summary>
        ///     Constructor for tree view configuration data
        /// </summary>
        /// <param name="fieldName">Field Name (Category, Folder, Host Type etc.)</param>
        /// <param name="mlcode">Multilingual Code</param>
        /// <param name="selected">Selected</param>
        /// <param name="defaultText">Default Text (English)</param>
        public TreeViewConfigurationData(string fieldName, string mlcode, bool selected, string defaultText)
        {
            // Assigning through the property setters means FilterFieldSelected raises
            // PropertyChanged here, though nothing can be subscribed yet.
            FilterFieldName = fieldName;
            MlCode = mlcode;
            FilterFieldSelected = selected;
            DefaultText = defaultText;
        }

        /// <summary>
        ///     Implicit Consructur
        /// </summary>
        public TreeViewConfigurationData()
        {
        }

        /// <summary>
        /// Null or empty input returns an empty list, never null. Each name becomes an unselected
        /// type-parameter entry without a code, so its MlCode reads back as the name.
        /// </summary>
        public static List<TreeViewConfigurationData> ConvertToTreeViewConfiguration(List<string> parameterNames)
        {
            var treeConfigs = new List<TreeViewConfigurationData>(); 

                if (!CollectionUtils.IsNullOrEmptyIList(parameterNames))
                {
                    // ToList builds a new list and only the local parameter is reassigned, so the
                    // caller's list keeps its original order.
                    parameterNames = parameterNames.OrderBy(m => m, new AlphanumComparatorFast<string>(false)).ToList();

                    parameterNames.ForEach(pn =>
                    {
                        treeConfigs.Add(new TreeViewConfigurationData() {FilterFieldSelected = false, FilterFieldName = pn, IsTypeParameter = true});
                    });
                }

                return treeConfigs;
  
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first keeps a handler removed between the check and the call
            // from causing a null invocation.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        /// <summary>
        /// Computed for display only and skipped by the XML serializer.
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(MlCode) && !IsTypeParameter)
                {
                    // The code is first mapped to a caption key, e.g. "mlFolder" to
                    // "globalCaptionFolder", looked up with DefaultText "Folder"; unmapped codes
                    // are used as the key unchanged.
                    var name = Localization.GetString(TreeViewFamiliesConfigurationManager.GetGlobalCaptionForMlCode(MlCode),DefaultText);

                    // A blank result or one starting with "$(global" is replaced by DefaultText,
                    // but only when DefaultText itself is non-blank; otherwise that result is
                    // returned as is.
                    if(string.IsNullOrWhiteSpace(name) || name.StartsWith("$(global"))
                    {
                        if (!string.IsNullOrWhiteSpace(DefaultText))
                        {
                            name = DefaultText;
                        }
                    }
                    return name;   
                }
                else
                {
                    // Type parameters, and entries whose MlCode is blank (which by the getter
                    // means FilterFieldName is blank too), show FilterFieldName.
                    return FilterFieldName;
                }
            }
        }
    }
}
