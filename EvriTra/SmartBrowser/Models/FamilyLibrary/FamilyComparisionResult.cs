namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// Outcome of comparing two families. Every flag starts false, so a fresh instance records no
    /// difference. The flags are independent, and several can be true at once.
    /// </summary>
    public class FamilyComparisionResult
    {
        public bool differentTypeParameterValue = false;  // true if Types in 2 Revit families have difference in at least one paramter defined by Datasheet
        public bool differentParameterType = false;  // true if Types in 2 Revit families have difference in at least one paramter type/dataType defined by Datasheet
        public bool differentParameterGroup = false;  // true if Types in 2 Revit families have difference in at least one paramter group defined by Datasheet
        public bool differentIsInstance = false;  // true if Types in 2 Revit families have difference in at least one paramter isInstance defined by Datasheet
        public bool differentIsShared = false;     // true if Types in 2 Revit families have difference in at least one paramter isShared defined by Datasheet
        public bool differentBuiltInParameter = false;     // true if Types in 2 Revit families have difference in at least one paramter builtInParameter defined by Datasheet
        public bool differentParameterNotFound = false;    // true if Families and/or Types in 2 Revit families have not same count of paramerers defined by Datasheet
        public bool differentSymbolCount = false;    // true if Families have not same count of FamilySymbols
        public bool typeNotFound = false;       // true if there is missing Family or missing FamilySymbol (Type) in Revit family
    }
}
