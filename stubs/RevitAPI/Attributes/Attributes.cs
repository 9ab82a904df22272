// Stand-in for the host's RevitAPI (Autodesk.Revit.Attributes): the attributes an external command or
// application carries. The host example reads none of them; they only have to be there.
namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }
    public enum RegenerationOption { Manual }
    public enum JournalingMode { NoCommandData, UsingCommandData }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode) { Mode = mode; }
        public JournalingMode Mode { get; }
    }
}
