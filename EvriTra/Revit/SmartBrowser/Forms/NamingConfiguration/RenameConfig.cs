using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EvriTra.Revit.SmartBrowser.Forms.NamingConfiguration
{
    /// <summary>
    /// A named type-name rule: its parts in naming order.
    /// </summary>
    public class RenameConfig
    {
        public string Name = string.Empty;

        public string ConfigGuid = Guid.NewGuid().ToString();

        public List<ParameterInfoRename> RenameParts = new List<ParameterInfoRename>();

        public RenameConfig()
        {
        }

        public RenameConfig(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The name shown in the list of configurations.
        /// </summary>
        [XmlIgnore]
        public string ConfigName
        {
            get { return Name; }
            set { Name = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
