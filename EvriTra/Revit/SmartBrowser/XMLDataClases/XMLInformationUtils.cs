/*
 * Copies the descriptive metadata of a family-library XmlInformation into a new instance.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    public class XMLInformationUtils
    {
        /// <summary>
        /// create a new XMLInformation and copy it from one XMLInformation Object to another one
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static XmlInformation DublicateXMLInformation(XmlInformation info)
        {
            XmlInformation result = new XmlInformation();
            // A null info yields a fresh, unfilled object instead of null, so callers get a
            // non-null result either way.
            if (info != null)
            {
                // Eight properties are copied one by one; any other member keeps whatever the
                // parameterless constructor gives it.
                result.CompanyName = info.CompanyName;
                result.DateCreated = info.DateCreated;
                result.DateModified = info.DateModified;
                result.ModificationDescription = info.ModificationDescription;
                result.PersonCreated = info.PersonCreated;
                result.PersonModified = info.PersonModified;
                result.ShortDescription = info.ShortDescription;
                result.Version = info.Version;
            }
            return result;
        }
    }
}
