using System.Collections.Generic;

namespace EvriTra.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// A column the browser can group its tree by: Name is the data column, mlCode its caption key,
    /// GroupCollection the names of the groups it belongs to.
    /// </summary>
    public class Field
    {
        public string Name;

        public string mlCode;

        public List<string> GroupCollection = new List<string>();
    }
}
