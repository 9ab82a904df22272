using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// One type of a library family with its parameter values.
    /// </summary>
    public class oType : IEqualityComparer<oType>
    {
        public string Name { get; set; }

        [XmlElement(ElementName = "Parameter", Type = typeof(ParameterData))]
        public List<ParameterData> Parameters { get; set; } = new List<ParameterData>();

        public FamilyAndTypeInfo TypeStatus { get; set; }
        public FamilyComparisionResult comparisionResult { get; set; }

        /// <summary>
        /// Path of the family file; set after reading by AssignFamilyPathForTypes.
        /// </summary>
        [XmlIgnore]
        public string FamilyPath { get; set; }

        /// <summary>
        /// The owning family; set after reading by AssignFamilyForTypes.
        /// </summary>
        [XmlIgnore]
        public oFamily Family { get; set; }

        /// <summary>
        /// This type's own entry for the given parameter, or null.
        /// </summary>
        public ParameterData this[ParameterData parameterData]
        {
            get
            {
                if (parameterData == null || Parameters == null)
                    return null;
                return Parameters.FirstOrDefault(p => p.IsSameParameter(parameterData));
            }
        }

        /// <summary>
        /// Types are the same when they have the same name in the same family file.
        /// </summary>
        public bool Equals(oType x, oType y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.Name == y.Name && (x.FamilyPath ?? x.Family?.Path) == (y.FamilyPath ?? y.Family?.Path);
        }

        public int GetHashCode(oType obj)
        {
            return (obj?.Name ?? "").GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(this, obj as oType);
        }

        public override int GetHashCode()
        {
            return GetHashCode(this);
        }
    }
}
