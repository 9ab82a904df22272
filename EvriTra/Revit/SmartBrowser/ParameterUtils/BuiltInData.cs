/*
 * Holds the description of one Revit parameter: its built-in enum value, group, type and
 * display-unit identifiers, a shared flag, a GUID, and text forms of its group, units and type.
 */
namespace EvriTra.Revit.SmartBrowser.ParameterUtils;
public class BuiltInData
{
    /// <summary>
    /// INVALID marks that no built-in parameter is set, as after the parameterless constructor.
    /// </summary>
    public Autodesk.Revit.DB.BuiltInParameter BuiltInParam = Autodesk.Revit.DB.BuiltInParameter.INVALID;
    public string Guid = string.Empty;
    /// <summary>
    /// The ForgeTypeId fields have no initializer, so they stay null until set.
    /// </summary>
    public Autodesk.Revit.DB.ForgeTypeId BuiltInParamGroup;
    public Autodesk.Revit.DB.ForgeTypeId BuiltInParameterType;
    public string ParameterGroup = string.Empty;
    public string ParameterUnits = string.Empty;
    public string ParameterType = string.Empty;
    public Autodesk.Revit.DB.ForgeTypeId DisplayUnitTypeParameter;
    public bool isShared = false;

    // Constructor
    public BuiltInData() { }

    public BuiltInData(Autodesk.Revit.DB.BuiltInParameter builtInParam, Autodesk.Revit.DB.ForgeTypeId builtInParamGroup, Autodesk.Revit.DB.ForgeTypeId builtInParameterType, Autodesk.Revit.DB.ForgeTypeId displayUnitTypeParameter, bool isShared, string guid, string parameterGroup, string parameterUnits, string parameterType)
    {
        BuiltInParam = builtInParam;
        BuiltInParameterType = builtInParameterType;
        BuiltInParamGroup = builtInParamGroup;
        DisplayUnitTypeParameter = displayUnitTypeParameter;
        // The this qualifier is needed because the parameter has the same name as the field.
        this.isShared = isShared;
        Guid = guid;
        ParameterGroup = parameterGroup;
        ParameterUnits = parameterUnits;
        ParameterType = parameterType;
    }
}
