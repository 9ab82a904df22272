using Autodesk.Revit.DB;
using EvriTra.BimCore.Enums;

namespace EvriTra.BimCore.Models.Parameters
{
    /// <summary>
    /// A parameter as a list offers it: its identifier, name and kind.
    /// </summary>
    public class ParamInfo
    {
        public ParamInfo()
        {
        }

        public ParamInfo(string uid, string name)
        {
            Uid = uid;
            Name = name;
        }

        public string Uid { get; set; }
        public string Name { get; set; }
        public ParameterSource Source { get; set; }
        public StorageType ParamStorageType { get; set; }
        public bool IsReadOnly { get; set; }
    }
}
