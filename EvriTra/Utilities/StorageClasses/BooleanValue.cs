namespace EvriTra.Utilities.StorageClasses
{
    /// <summary>
    /// A single yes/no value, stored as an XML file.
    /// </summary>
    public class BooleanValue
    {
        public bool Value { get; set; }

        public BooleanValue()
        {
        }

        public BooleanValue(bool value)
        {
            Value = value;
        }
    }
}
