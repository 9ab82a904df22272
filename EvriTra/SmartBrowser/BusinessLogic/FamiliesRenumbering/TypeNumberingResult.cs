using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    /// <summary>
    /// Whether the calculated mark was written to one family type, and why not when it was not.
    /// </summary>
    public class TypeNumberingResult
    {
        public bool Success { get; set; }

        public oType Type { get; set; }

        public string RenumberingMessage { get; set; }
    }
}
