// Stand-in for the host's RevitAPI: ForgeTypeId, the identifier of specs, units and groups.
namespace Autodesk.Revit.DB
{
    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId()
        {
            TypeId = "";
        }

        public ForgeTypeId(string typeId)
        {
            TypeId = typeId ?? "";
        }

        public string TypeId { get; }

        public bool Empty() => string.IsNullOrEmpty(TypeId);

        public bool Equals(ForgeTypeId other) => !(other is null) && TypeId == other.TypeId;

        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);

        public override int GetHashCode() => TypeId.GetHashCode();

        public override string ToString() => TypeId;

        public static bool operator ==(ForgeTypeId left, ForgeTypeId right) =>
            left is null ? right is null : left.Equals(right);

        public static bool operator !=(ForgeTypeId left, ForgeTypeId right) => !(left == right);
    }
}
