// Stand-in for the host's RevitAPI: the parameter group identifiers the add-in names.
namespace Autodesk.Revit.DB
{
    public static class GroupTypeId
    {
        public static ForgeTypeId Constraints { get; } = new ForgeTypeId("autodesk.parameter.group:constraints-1.0.0");
        public static ForgeTypeId IdentityData { get; } = new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0");
        public static ForgeTypeId Data { get; } = new ForgeTypeId("autodesk.parameter.group:data-1.0.0");
        public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.parameter.group:text-1.0.0");
        public static ForgeTypeId Dimensions { get; } = new ForgeTypeId("autodesk.parameter.group:geometry-1.0.0");
        public static ForgeTypeId Materials { get; } = new ForgeTypeId("autodesk.parameter.group:materials-1.0.0");
        public static ForgeTypeId General { get; } = new ForgeTypeId("autodesk.parameter.group:general-1.0.0");

        /// <summary>The groups above with their labels (the text after "group:" before the version).</summary>
        internal static string GetLabel(ForgeTypeId groupTypeId)
        {
            string id = groupTypeId?.TypeId ?? string.Empty;
            int start = id.IndexOf(':') + 1;
            int end = id.LastIndexOf('-');
            if (start <= 0 || end <= start)
            {
                return id;
            }
            string name = id.Substring(start, end - start);
            // These labels come from the id text, whereas Revit's own label for Materials is
            // "Materials and Finishes".
            return name == "geometry" ? "Dimensions" : name == "identityData" ? "Identity Data" : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }
    }
}
