using Autodesk.Revit.DB;

namespace EvriTra.ElementExtentions.StorageClasses
{
    /// <summary>
    /// One pair: the element a insertion was made into, and the element inserted.
    /// </summary>
    public class InsertedElementDataItem
    {
        public Element RelatedElement;
        public Element InsertedElement;
    }
}
