using System;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// The library's own description, the XmlInformation element of the library XML. The fields
    /// part 002 reads start empty rather than null, so their elements are always written.
    /// </summary>
    public class XmlInformation
    {
        public Guid ID { get; set; }
        public string Version { get; set; } = "";
        public string StorageName { get; set; }
        public string CompanyName { get; set; } = "";
        public string PersonCreated { get; set; } = "";
        public string PersonModified { get; set; } = "";
        public string DateCreated { get; set; } = "";
        public string DateModified { get; set; } = "";
        public string ModificationDescription { get; set; } = "";
        public string ShortDescription { get; set; } = "";
        public string FileSizeBytes { get; set; }
        public string NumbOfElements { get; set; }
        public string Image { get; set; }

        public XmlInformation()
        {
            ID = Guid.NewGuid();
        }

        /// <summary>
        /// True while none of the descriptive fields has been filled in.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(Version)
                && string.IsNullOrEmpty(CompanyName)
                && string.IsNullOrEmpty(PersonCreated)
                && string.IsNullOrEmpty(PersonModified)
                && string.IsNullOrEmpty(DateCreated)
                && string.IsNullOrEmpty(DateModified)
                && string.IsNullOrEmpty(ModificationDescription)
                && string.IsNullOrEmpty(ShortDescription);
        }
    }
}
