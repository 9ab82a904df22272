/*
 * Pairs a Revit family symbol with its power and length, and renders all three as one
 * semicolon-separated key=value line.
 */
using Autodesk.Revit.DB;

namespace EvriTra.Revit.Extentions.Calculate.Heating
{
    public class RadiatorSymbolInfo
    {
        public FamilySymbol symbol;
        public double Power;
        public double Length;

        public RadiatorSymbolInfo(FamilySymbol symbol, double Power, double Length)
        {
            this.symbol = symbol;
            this.Power = Power;
            this.Length = Length;
        }

        public override string ToString()
        {
            // Needs a non-null symbol because its Id is read; doubles use current-culture
            // formatting, giving e.g. symbolId=5;Power=1200;Length=800.
            return "symbolId=" + this.symbol.Id.ToString() + ";" + "Power=" + this.Power.ToString() + ";" + "Length=" + this.Length.ToString();
        }
    }
}
