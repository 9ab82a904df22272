// Stand-in for the host's RevitAPI: the parameter group identifiers the add-in names.
namespace Autodesk.Revit.DB
{
    public static class GroupTypeId
    {
        public static ForgeTypeId Constraints { get; } = new ForgeTypeId("autodesk.parameter.group:constraints-1.0.0");
        public static ForgeTypeId IdentityData { get; } = new ForgeTypeId("autodesk.parameter.group:identityData-1.0.0");
        public static ForgeTypeId Data { get; } = new ForgeTypeId("autodesk.parameter.group:data-1.0.0");
    }
}
