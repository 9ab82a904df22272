using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.DAL.XmlInformationReaders
{
    /// <summary>
    /// Gives the information block (XmlInformation) of a library catalogue.
    /// </summary>
    public interface IXmlInformationProvider : IValueProvider<XmlInformationProviderArgs, XmlInformation>
    {
    }
}
