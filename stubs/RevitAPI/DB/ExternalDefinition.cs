// Stand-in for the host's RevitAPI: a parameter definition of a shared-parameter file.
namespace Autodesk.Revit.DB
{
    public class ExternalDefinition : Definition
    {
        public ExternalDefinition(string name, ForgeTypeId dataType, Guid guid) : base(name)
        {
            DataType = dataType;
            GUID = guid;
        }

        public Guid GUID { get; }
    }
}
