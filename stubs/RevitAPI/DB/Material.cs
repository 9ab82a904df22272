// Stand-in for the host's RevitAPI: materials and the assets (appearance, structural, thermal)
// they refer to.
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        public Material() { Category = new Category(BuiltInCategory.OST_Materials, "Materials"); }

        public ElementId AppearanceAssetId { get; set; } = ElementId.InvalidElementId;
        public ElementId StructuralAssetId { get; set; } = ElementId.InvalidElementId;
        public ElementId ThermalAssetId { get; set; } = ElementId.InvalidElementId;
    }

    public class AppearanceAssetElement : Element
    {
    }

    public class PropertySetElement : Element
    {
    }
}
