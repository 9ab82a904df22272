namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Controller of browsers that show element information (families, types and their parameters).
    /// </summary>
    public class ElementInfoControler : BidBrowserControler
    {
    }
}
