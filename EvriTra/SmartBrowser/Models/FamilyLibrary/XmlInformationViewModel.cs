/*
 * Holds the library information as bindable properties for the options pages to show and edit.
 * Each setter routes the new value through SetProperty inherited from BindableBase instead of
 * assigning the field directly.
 */
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// The library information as the options pages show and edit it.
    /// </summary>
    public class XmlInformationViewModel : BindableBase
    {
        /// <summary>
        /// Backing fields for the properties below. They start null, unlike the empty-string
        /// defaults several XmlInformation fields have.
        /// </summary>
        private string _version;
        private string _storageName;
        private string _companyName;
        private string _personCreated;
        private string _dateCreated;
        private string _dateModified;
        private string _modificationDescription;
        private string _shortDescription;
        private string _fileSizeBytes;
        private string _numbOfElements;
        private string _image;

        /// <summary>
        /// Each property reads its own backing field and writes it only through SetProperty, so a
        /// bound view can learn of the change; assigning a backing field directly skips that path.
        /// </summary>
        public string Version { get => _version; set => SetProperty(ref _version, value); }
        public string StorageName { get => _storageName; set => SetProperty(ref _storageName, value); }
        public string CompanyName { get => _companyName; set => SetProperty(ref _companyName, value); }
        public string PersonCreated { get => _personCreated; set => SetProperty(ref _personCreated, value); }
        public string DateCreated { get => _dateCreated; set => SetProperty(ref _dateCreated, value); }
        public string DateModified { get => _dateModified; set => SetProperty(ref _dateModified, value); }
        public string ModificationDescription { get => _modificationDescription; set => SetProperty(ref _modificationDescription, value); }
        public string ShortDescription { get => _shortDescription; set => SetProperty(ref _shortDescription, value); }
        public string FileSizeBytes { get => _fileSizeBytes; set => SetProperty(ref _fileSizeBytes, value); }
        public string NumbOfElements { get => _numbOfElements; set => SetProperty(ref _numbOfElements, value); }
        public string Image { get => _image; set => SetProperty(ref _image, value); }
    }
}
