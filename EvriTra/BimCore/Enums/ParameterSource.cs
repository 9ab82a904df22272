namespace EvriTra.BimCore.Enums
{
    /// <summary>
    /// Where a parameter comes from.
    /// </summary>
    public enum ParameterSource
    {
        Revit,
        RevitShared,
        AdditionalCalculated,
        AdditionalCalculatedParameters = AdditionalCalculated
    }
}
