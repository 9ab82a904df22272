/*
 * Wraps an XmlInformation model for form editing. Each field is exposed as a property read and
 * written through the ModelWrapper base by name, together with its original value and a changed
 * flag. ID is read straight from the model and has no setter. The FormState given to the
 * constructor decides which fields validation requires: none in ViewReadOnly, ShortDescription and
 * ModificationDescription in any other mode, and PersonModified as well in Modification.
 */
using EvriTra.Global;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Wpf.Extensions.WraperBase;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace EvriTra.SmartBrowser.UI.Wrappers
{
    public class XmlInformationWrapper : ModelWrapper<XmlInformation>
    {
        /// <summary>
        /// Set once in the constructor; the Validate override reads it to choose the required
        /// fields.
        /// </summary>
        private FormState _mode;

        public Guid ID
        {
            // Read from Model directly rather than through GetValue, so it cannot be edited;
            // IDOriginalValue and IDIsChanged still query the base by the name "ID".
            get { return Model.ID; }
        }

        public Guid IDOriginalValue { get { return GetOriginalValue<Guid>("ID"); } }

        public bool IDIsChanged
        {
            get { return GetIsChanged("ID"); }
        }

        public string Version
        {
            // Each field uses the same name string for its value, original value and changed flag;
            // keep all three in step when renaming one.
            get { return GetValue<string>("Version"); }
            set
            {
                SetValue(value, "Version");
            }
        }

        public string VersionOriginalValue { get { return GetOriginalValue<string>("Version"); } }

        public bool VersionIsChanged
        {
            get { return GetIsChanged("Version"); }
        }

        public string CompanyName
        {
            get { return GetValue<string>("CompanyName"); }
            set
            {
                SetValue(value, "CompanyName");
            }
        }

        public string CompanyNameOriginalValue { get { return GetOriginalValue<string>("CompanyName"); } }

        public bool CompanyNameIsChanged
        {
            get { return GetIsChanged("CompanyName"); }
        }

        public string PersonCreated
        {
            get { return GetValue<string>("PersonCreated"); }
            set
            {
                SetValue(value, "PersonCreated");
            }
        }

        public string PersonCreatedOriginalValue { get { return GetOriginalValue<string>("PersonCreated"); } }

        public bool PersonCreatedIsChanged
        {
            get { return GetIsChanged("PersonCreated"); }
        }

        public string PersonModified
        {
            get { return GetValue<string>("PersonModified"); }
            set
            {
                SetValue(value, "PersonModified");
            }
        }

        public string PersonModifiedOriginalValue { get { return GetOriginalValue<string>("PersonModified"); } }

        public bool PersonModifiedIsChanged
        {
            get { return GetIsChanged("PersonModified"); }
        }

        public string DateCreated
        {
            // The dates are held as plain strings; nothing here parses or checks their format.
            get { return GetValue<string>("DateCreated"); }
            set
            {
                SetValue(value, "DateCreated");
            }
        }

        public string DateCreatedOriginalValue { get { return GetOriginalValue<string>("DateCreated"); } }

        public bool DateCreatedIsChanged
        {
            get { return GetIsChanged("DateCreated"); }
        }

        public string DateModified
        {
            get { return GetValue<string>("DateModified"); }
            set
            {
                SetValue(value, "DateModified");
            }
        }

        public string DateModifiedOriginalValue { get { return GetOriginalValue<string>("DateModified"); } }

        public bool DateModifiedIsChanged
        {
            get { return GetIsChanged("DateModified"); }
        }

        public string ModificationDescription
        {
            get { return GetValue<string>("ModificationDescription"); }
            set
            {
                SetValue(value, "ModificationDescription");
            }
        }

        public string ModificationDescriptionOriginalValue { get { return GetOriginalValue<string>("ModificationDescription"); } }

        public bool ModificationDescriptionIsChanged
        {
            get { return GetIsChanged("ModificationDescription"); }
        }

        public string ShortDescription
        {
            get { return GetValue<string>("ShortDescription"); }
            set
            {
                SetValue(value, "ShortDescription");
            }
        }

        public string ShortDescriptionOriginalValue { get { return GetOriginalValue<string>("ShortDescription"); } }

        public bool ShortDescriptionIsChanged
        {
            get { return GetIsChanged("ShortDescription"); }
        }

        public string FileSizeBytes
        {
            // Size and element count are also strings, so no numeric checks apply.
            get { return GetValue<string>("FileSizeBytes"); }
            set
            {
                SetValue(value, "FileSizeBytes");
            }
        }

        public string FileSizeBytesOriginalValue { get { return GetOriginalValue<string>("FileSizeBytes"); } }

        public bool FileSizeBytesIsChanged
        {
            get { return GetIsChanged("FileSizeBytes"); }
        }

        public string NumbOfElements
        {
            get { return GetValue<string>("NumbOfElements"); }
            set
            {
                SetValue(value, "NumbOfElements");
            }
        }

        public string NumbOfElementsOriginalValue { get { return GetOriginalValue<string>("NumbOfElements"); } }

        public bool NumbOfElementsIsChanged
        {
            get { return GetIsChanged("NumbOfElements"); }
        }

        public XmlInformationWrapper(XmlInformation model, FormState mode) : base(model)
        {
            // The mode is stored before Validate() runs, because the override below reads _mode to
            // decide what is required.
            _mode = mode;
            Validate();
        }

        /// <summary>
        /// Results are yielded lazily, one per missing field, all carrying the same localized
        /// message and naming only that field. Blank or whitespace-only text counts as missing. For
        /// example, in Modification with all three fields blank, three results are produced. In any
        /// other editable mode with only ShortDescription blank, one result names ShortDescription.
        /// </summary>
        public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (_mode != FormState.ViewReadOnly)
            {
                // The message is looked up only when the form is editable, so read-only views
                // never fetch it.
                string dataIsRequiredError = SmartBrowserMui.GetString("messagePleaseFillAllfields");
                // PersonModified is required only when an existing entry is being modified; other
                // editable modes accept it blank.
                if (_mode == FormState.Modification && string.IsNullOrWhiteSpace(PersonModified))
                {
                    yield return new ValidationResult(dataIsRequiredError, new[] { "PersonModified" });
                }
                if (string.IsNullOrWhiteSpace(ShortDescription))
                {
                    yield return new ValidationResult(dataIsRequiredError, new[] { "ShortDescription" });
                }
                if (string.IsNullOrWhiteSpace(ModificationDescription))
                {
                    yield return new ValidationResult(dataIsRequiredError, new[] { "ModificationDescription" });
                }
            }
        }
    }
}
