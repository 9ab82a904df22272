namespace EvriTra.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// A set of fields shown together in the grouping dialog; fields refer to it by Name.
    /// </summary>
    public class Group
    {
        public string Name;

        public string mlCode;
    }
}
