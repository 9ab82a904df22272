using System.Collections.Generic;
using System.Linq;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// All fields and groups a browser offers for grouping; the user's choice is kept in the file
    /// named SerializationName in the application data folder.
    /// </summary>
    public class ElementFilter
    {
        public List<Field> Fields = new List<Field>();

        public List<Group> Groups = new List<Group>();

        public string SerializationName;

        public Field GetField(string name)
        {
            return Fields.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// Null when nothing was saved yet or the file cannot be read.
        /// </summary>
        public ElementFilterSelected DeserializeSelected()
        {
            return ApplicationData.DeserializeXml(typeof(ElementFilterSelected), SerializationName) as ElementFilterSelected;
        }

        public void SerializeSelected(ElementFilterSelected filterSelected)
        {
            ApplicationData.SerializeXml(filterSelected, SerializationName);
        }
    }
}
