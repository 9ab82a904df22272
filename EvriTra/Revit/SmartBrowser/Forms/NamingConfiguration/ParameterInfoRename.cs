using EvriTra.ElementExtentions;
using EvriTra.Utilities;

namespace EvriTra.Revit.SmartBrowser.Forms.NamingConfiguration
{
    /// <summary>
    /// One part of a type-name rule: the parameter whose value is written, between a prefix and a
    /// postfix.
    /// </summary>
    public class ParameterInfoRename
    {
        public string Prefix = string.Empty;

        public string Postfix = string.Empty;

        public ParameterInfo ParameterInfo;

        public ParameterInfoRename()
        {
        }

        public ParameterInfoRename(string prefix, string postfix, ParameterInfo parameterInfo)
        {
            Prefix = prefix ?? string.Empty;
            Postfix = postfix ?? string.Empty;
            ParameterInfo = parameterInfo;
        }

        /// <summary>
        /// The same parameter (by name and storage type); prefix and postfix are not compared.
        /// </summary>
        public bool isEqual(ParameterInfoRename other)
        {
            return other != null && ParameterInfo != null && other.ParameterInfo != null
                   && ParameterInfo.Name == other.ParameterInfo.Name
                   && ParameterInfo.StorageType == other.ParameterInfo.StorageType;
        }

        public MyListBoxItem ToListBoxItem()
        {
            return new MyListBoxItem(ParameterInfo?.Name, this);
        }
    }
}
