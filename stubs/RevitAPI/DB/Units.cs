// Stand-in for the host's RevitAPI: a document's units, the unit each spec is shown in (a family
// or project file keeps them as <Units><Format Spec="..." Unit="..."/></Units>).
namespace Autodesk.Revit.DB
{
    public class Units
    {
        internal readonly Dictionary<string, string> Formats = new Dictionary<string, string>();

        /// <summary>The unit a spec is shown in; empty when the document keeps the host's default.</summary>
        public string GetUnitTypeId(ForgeTypeId specTypeId) =>
            specTypeId != null && Formats.TryGetValue(specTypeId.TypeId, out var unit) ? unit : "";

        public void SetUnitTypeId(ForgeTypeId specTypeId, string unitTypeId) => Formats[specTypeId.TypeId] = unitTypeId;

        internal Units Copy()
        {
            var copy = new Units();
            foreach (var format in Formats) copy.Formats[format.Key] = format.Value;
            return copy;
        }
    }
}
