/*
 * Maps a family catalogue XML document onto objects for XmlSerializer. Families holds the repeated
 * Family elements, each read into an oFamily, which in turn holds a Category, Keywords, Params and
 * the Images, Files and DWFX Files wrappers. Each wrapper class carries a list whose items are
 * written as repeated child elements of one name, and each item class maps only its element's
 * text. The item and Params setters ignore null or empty input, so a missing or blank value keeps
 * string.Empty instead of becoming null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LoadFamily.XMLDataSellClases
{

    /// <summary>
    /// Reads an element such as &lt;Category oxidid="12"&gt;Doors&lt;/Category&gt;: the text goes
    /// to oCategory and the attribute to Oxidid.
    /// </summary>
    public class Category
    {
        private string ocategory = string.Empty;
        private string oxidid = string.Empty;

        [XmlText]
        public string oCategory
        {
            get { return ocategory; }
            set
            {
                // A null or empty value is dropped and the previous value stays, so assigning ""
                // after "Doors" still leaves "Doors", and a fresh object reports string.Empty.
                if (!string.IsNullOrEmpty(value))
                    ocategory = value;
            }
        }

        [XmlAttribute(AttributeName = "oxidid")]
        public string Oxidid
        {
            get { return oxidid; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    oxidid = value;
            }
        }
    }

    public class DWFXFile
    {

        private string dwfxFile = string.Empty;

        [XmlText]
        public string oDwfxFile
        {
            get { return dwfxFile; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    dwfxFile = value;
            }
        }
    }

    public class DWFXFiles
    {
        /// <summary>
        /// Has no initializer, so it is null until something assigns it; callers should check
        /// before iterating.
        /// </summary>
        private List<DWFXFile> dwfxFiles;

        [XmlElement(ElementName = "DWFX Files")]
        public List<DWFXFile> oDwfxFiles
        {
            get { return dwfxFiles; }
            set { dwfxFiles = value; }
        }
    }

    public class Families
    {
        private List<oFamily> ofamily;

        /// <summary>
        /// There is no wrapper element here, so each &lt;Family&gt; child of the Families element
        /// becomes one oFamily in this list.
        /// </summary>
        [XmlElement(ElementName = "Family", Type = typeof(oFamily))]
        public List<oFamily> OFamily
        {
            get { return ofamily; }
            set { ofamily = value; }
        }
    }

    public class File
    {
        private string file = string.Empty;

        [XmlText]
        public string oFile
        {
            get { return file; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    file = value;
            }
        }
    }

    public class Files
    {
        private List<File> files;

        /// <summary>
        /// The wrapper and each item both use the name Files, so a family's files nest as
        /// &lt;Files&gt;&lt;Files&gt;a&lt;/Files&gt;&lt;Files&gt;b&lt;/Files&gt;&lt;/Files&gt;.
        /// </summary>
        [XmlElement(ElementName = "Files")]
        public List<File> oFiles
        {
            get { return files; }
            set { files = value; }
        }
    }

    public class Image
    {
        private string image = string.Empty;

        [XmlText]
        public string oImage
        {
            get { return image; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    image = value;
            }
        }
    }

    public class Images
    {
        private List<Image> image;

        /// <summary>
        /// Same nesting as Files:
        /// &lt;Images&gt;&lt;Images&gt;x&lt;/Images&gt;&lt;Images&gt;y&lt;/Images&gt;&lt;/Images&gt;.
        /// </summary>
        [XmlElement(ElementName = "Images")]
        public List<Image> oImages
        {
            get { return image; }
            set { image = value; }
        }
    }

    public class Keywords
    {
        private string okeywords = string.Empty;

        [XmlText]
        public string oKeywords
        {
            get { return okeywords; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    okeywords = value;
            }
        }
    }

    /// <summary>
    /// Класс Семейства загружаемого с сервера
    /// </summary>
    public class oFamily
    {
        /// <summary>
        /// Unlike the item classes, these properties store whatever is assigned, including null or
        /// "", so an empty Cost element yields "" rather than keeping a previous value.
        /// </summary>
        private string cost = string.Empty;
        private string ofamilyName = string.Empty;
        private string ocategory = string.Empty;
        private string description = string.Empty;
        private string descriptionAdditional = string.Empty;
        private string version = string.Empty;
        private bool freeModel = false;
        private string typesParameters = string.Empty;

        [XmlElement(ElementName = "Cost")]
        public string oCost
        {
            get { return cost; }
            set { cost = value; }
        }

        /// <summary>
        /// A public field rather than a property; XmlSerializer maps public fields as well, and it
        /// stays null when the family has no Category element.
        /// </summary>
        [XmlElement(ElementName = "Category")]
        public Category category;

        /// <summary>
        /// Read as xs:boolean, so the element text must be true, false, 1 or 0; it stays false when
        /// the element is absent.
        /// </summary>
        [XmlElement(ElementName = "FreeModel")]
        public bool FreeModel
        {
            get { return freeModel; }
            set { freeModel = value; }
        }

        [XmlElement(ElementName = "FamilyName")]
        public string oFamilyName
        {
            get { return ofamilyName; }
            set { ofamilyName = value; }
        }

        [XmlElement(ElementName = "Description")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [XmlElement(ElementName = "Version")]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        [XmlElement(ElementName = "DescriptionAdditional")]
        public string DescriptionAdditional
        {
            get { return descriptionAdditional; }
            set { descriptionAdditional = value; }
        }

        private Params oParams;

        /// <summary>
        /// Like category, this field is null unless a Keywords element is present.
        /// </summary>
        [XmlElement(ElementName = "Keywords")]
        public Keywords keywords;

        [XmlElement(ElementName = "Params")]
        public Params OParams
        {
            get { return oParams; }
            set { oParams = value; }
        }

        private Images images;

        [XmlElement(ElementName = "Images")]
        public Images Images
        {
            get { return images; }
            set { images = value; }
        }

        private Files files;

        [XmlElement(ElementName = "Files")]
        public Files Files
        {
            get { return files; }
            set { files = value; }
        }

        private DWFXFiles dwfxFiles;

        [XmlElement(ElementName = "DWFX Files")]
        public DWFXFiles DwfxFiles
        {
            get { return dwfxFiles; }
            set { dwfxFiles = value; }
        }
    }

    /// <summary>
    /// Manufacturer and HostType filter null and empty input like the item classes, so both read as
    /// string.Empty until a non-empty value arrives.
    /// </summary>
    public class Params
    {
        private string manufacturer = string.Empty;
        private string hostType = string.Empty;

        [XmlElement(ElementName = "Manufacturer")]
        public string Manufacturer
        {
            get { return manufacturer; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    manufacturer = value;
            }
        }

        [XmlElement(ElementName = "HostType")]
        public string HostType
        {
            get { return hostType; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    hostType = value;
            }
        }
    }
}
