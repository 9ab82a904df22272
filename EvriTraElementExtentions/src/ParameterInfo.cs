using Autodesk.Revit.DB;

namespace EvriTra.ElementExtentions
{
    /// <summary>
    /// A family parameter by name and storage type; a virtual one stands for a choice, not a real parameter.
    /// </summary>
    public class ParameterInfo
    {
        public ParameterInfo()
        {
        }

        public ParameterInfo(string name, StorageType storageType)
        {
            Name = name;
            StorageType = storageType;
        }

        public string Name { get; set; }
        public StorageType StorageType { get; set; }
        public string Uid { get; set; }
        public bool Virtual { get; set; }
        public bool IsReadOnly { get; set; }
    }
}
