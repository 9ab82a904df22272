using EvriTra.Revit.Extentions.Common.Controls.DataSerializations;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Supplies a browser with the fields it may group by and the user's current choice.
    /// </summary>
    public class BidBrowserControler
    {
        public virtual void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            filter = null;
            filterSelected = null;
        }
    }
}
