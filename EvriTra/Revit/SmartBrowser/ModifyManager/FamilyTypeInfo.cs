/*
 * Holds one family type's source file path, family and type names, rename and category flags, and
 * its current type parameters, with an indexer that looks up a parameter by name.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using System.Collections.Generic;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public class FamilyTypeInfo
    {
        public string filePath;
        public string typeName;
        public string familyName;
        public bool renamedFamily;
        public bool renamedType;
        public bool changeCategory;
        public bool createSubcategories;
        public string CategoryName;
        /// <summary>
        /// CategoryId starts at -1, and neither constructor sets it, CategoryName or
        /// createSubcategories.
        /// </summary>
        public long CategoryId = -1;
        public List<ParameterData> typeParamsCurrent;

        public FamilyTypeInfo()
        {
        }

        /// <summary>
        /// The fileName argument is stored in filePath.
        /// </summary>
        public FamilyTypeInfo(string fileName, string familyName, bool renamedFamily, string typeName, bool renamedType, List<ParameterData> typeParamsCurrent, bool changeCategory)
        {
            this.filePath = fileName;
            this.familyName = familyName;
            this.typeName = typeName;
            this.typeParamsCurrent = typeParamsCurrent;
            this.renamedFamily = renamedFamily;
            this.renamedType = renamedType;
            this.changeCategory = changeCategory;
        }

        public ParameterData this[string name]
        {
            get
            {
                // Find returns the first parameter whose ParameterName equals name exactly, or
                // null if none matches; null is also returned when CollectionUtils reports the
                // list null or empty.
                if (CollectionUtils.IsNullOrEmptyIList(typeParamsCurrent)==false)
                    return typeParamsCurrent.Find(x => x.ParameterName == name);
                return null;

            }
        }
    }
}
