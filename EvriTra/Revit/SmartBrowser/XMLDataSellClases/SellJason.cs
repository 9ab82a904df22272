/*
 * Pairs a token string with a Families object held in the data field. The parameterless
 * constructor leaves both null.
 */
using System.Runtime.Serialization.Json;

using System.Web;

namespace EvriTra.Revit.SmartBrowser.XMLDataSellClases
{
    // data = Families
    public class SellJason
    {
        public string token;
        public LoadFamily.XMLDataSellClases.Families data;
        public SellJason() { }
        public SellJason(string token, LoadFamily.XMLDataSellClases.Families families)
        {
            this.token = token;
            this.data = families;
        }
    }
}
