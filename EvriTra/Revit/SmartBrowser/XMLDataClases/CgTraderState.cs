/*
 * Holds one flag, ShowCgTrader, which is true unless the second constructor sets it.
 */
namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    public class CgTraderState
    {
        public bool ShowCgTrader = true;

        public CgTraderState() {}
        public CgTraderState(bool showCgTrader)
        {
            ShowCgTrader = showCgTrader;
        }
    }
}
