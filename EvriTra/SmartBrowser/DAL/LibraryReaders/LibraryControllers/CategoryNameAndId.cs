/*
 * Pairs a category name with a numeric id and compares instances by id alone, so they can serve as
 * keys in hashed collections.
 */
using System;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using EvriTra.Common;
using EvriTra.CommonControls;


using EvriTra.Wpf.Extensions;
using EvriTra.Revit.Extentions;
using EvriTra.SmartBrowser.Mui;

using EvriTra.ElementUtils;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.LibraryControllers
{
    public class CategoryNameAndId : IEquatable<CategoryNameAndId>
    {        
        public string Name { get; set; }      
        
        public long Id { get; set; } = -1;

        public CategoryNameAndId(string name, long id)
        {
            Name = name;
            Id = id;
        }      

        public override bool Equals(object obj)
        {
            return Equals(obj as CategoryNameAndId);
        }

        public bool Equals(CategoryNameAndId other)
        {
            // Name is ignored, so two entries with different names but the same Id are equal; a
            // null other makes the comparison false.
            return Id == other?.Id;
        }

        public override int GetHashCode()
        {
            // Hashes only Id, matching Equals.
            return Id.GetHashCode();
        }
    }
}
