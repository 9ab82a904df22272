// Stand-in for the host's RevitAPI: the user-visible labels of built-in parameters.
namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        private static readonly Dictionary<BuiltInParameter, string> Labels = new Dictionary<BuiltInParameter, string>
        {
            { BuiltInParameter.OMNICLASS_DESCRIPTION, "OmniClass Title" },
        };

        public static string GetLabelForGroup(ForgeTypeId groupTypeId) =>
            GroupTypeId.GetLabel(groupTypeId);

        /// <summary>
        /// Unlisted parameters get their enum name, not Revit's label.
        /// </summary>
        public static string GetLabelFor(BuiltInParameter parameter) =>
            Labels.TryGetValue(parameter, out var label) ? label : parameter.ToString();
    }
}
