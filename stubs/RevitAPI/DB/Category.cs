// Stand-in for the host's RevitAPI: element categories.
namespace Autodesk.Revit.DB
{
    public class Category
    {
        public Category(BuiltInCategory builtIn, string name)
        {
            BuiltInCategory = builtIn;
            Id = new ElementId(builtIn);
            Name = name;
        }

        public ElementId Id { get; }
        public string Name { get; set; }
        public BuiltInCategory BuiltInCategory { get; }
    }

    public enum BuiltInCategory : long
    {
        INVALID = -1,
        OST_GenericModel = -2000151,
        OST_Doors = -2000023,
        OST_Windows = -2000014,
        OST_Furniture = -2000080,
        OST_Walls = -2000011,
        OST_Lines = -2000051,
        OST_Materials = -2000700,
    }

    public enum BuiltInParameter : long
    {
        INVALID = -1,
        OMNICLASS_DESCRIPTION = -1002503,
        UNIFORMAT_DESCRIPTION = -1002501,
        LOOKUP_CLASSIFICATION_NUMBER = -1140414,
    }
}
