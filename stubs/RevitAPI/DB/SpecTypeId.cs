// Stand-in for the host's RevitAPI: the spec (data type) identifiers the add-in names.
namespace Autodesk.Revit.DB
{
    public static class SpecTypeId
    {
        public static ForgeTypeId Length { get; } = new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId Area { get; } = new ForgeTypeId("autodesk.spec.aec:area-2.0.0");
        public static ForgeTypeId Volume { get; } = new ForgeTypeId("autodesk.spec.aec:volume-2.0.0");
        public static ForgeTypeId Angle { get; } = new ForgeTypeId("autodesk.spec.aec:angle-2.0.0");
        public static ForgeTypeId Number { get; } = new ForgeTypeId("autodesk.spec:spec.double-2.0.0");
        public static ForgeTypeId Int { get; } = new ForgeTypeId("autodesk.spec:spec.int64-2.0.0");

        public static class Boolean
        {
            public static ForgeTypeId YesNo { get; } = new ForgeTypeId("autodesk.spec:spec.bool-1.0.0");
        }

        public static class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
        }

        public static class Reference
        {
            public static ForgeTypeId Material { get; } = new ForgeTypeId("autodesk.spec.aec:material-1.0.0");
        }
    }
}
