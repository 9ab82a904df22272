/*
 * Reads and writes family parameter values per family type by switching on the parameter's storage
 * type, and formats a value as text for display. Every method catches its own exceptions, so a
 * failure gives null, an empty string or no change instead of an exception.
 */
#region Namespaces

using EvriTra.ElementUtils;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using System;
using System.Collections.Generic;

#endregion

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    public class GetFamilyParameters
    {
        /// <summary>
        /// Returns one (type, value) pair per family type in FamilyManager.Types order, or null
        /// when there are no types or reading the type set fails. A value that cannot be read
        /// appears as a null value in its pair.
        /// </summary>
        public static List<Tuple<Autodesk.Revit.DB.FamilyType, Object>> ExtractParameterValuesForAllFamilyTypes(Autodesk.Revit.DB.FamilyManager familyManager, Autodesk.Revit.DB.FamilyParameter param)
        {
            List<Tuple<Autodesk.Revit.DB.FamilyType, Object>> result = null;

            try
            {
                if (familyManager.Types != null)
                {
                    // An empty type set also gives null rather than an empty list, so callers must
                    // check for null.
                    if (familyManager.Types.Size > 0)
                    {
                        result = new List<Tuple<Autodesk.Revit.DB.FamilyType, Object>>();
                        
                        foreach (Autodesk.Revit.DB.FamilyType type in familyManager.Types)
                        {
                            try
                            {
                                // GetFamilyParameterValue catches its own errors, so a failed read
                                // usually adds a pair with a null value instead of dropping the
                                // type.
                                Object value = GetFamilyParameterValue(param, type);
                                result.Add(new Tuple<Autodesk.Revit.DB.FamilyType, Object>(type, value));
                            }
                            catch
                            {}
                        }
                    }
                }
            }
            catch
            {}

            return result;
        }
        /// <summary>
        /// Boxes the raw value according to the storage type: Double, String, ElementId or Int32.
        /// Storage type None and any exception give null.
        /// </summary>
        public static Object GetFamilyParameterValue(Autodesk.Revit.DB.FamilyParameter p, Autodesk.Revit.DB.FamilyType familyType)
        {
            try
            {
                switch (p.StorageType)
                {
                    case Autodesk.Revit.DB.StorageType.Double:
                        return familyType.AsDouble(p);
                    case Autodesk.Revit.DB.StorageType.String:
                        return familyType.AsString(p);
                    case Autodesk.Revit.DB.StorageType.ElementId:
                        return familyType.AsElementId(p);
                    case Autodesk.Revit.DB.StorageType.Integer:
                        return familyType.AsInteger(p);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Unboxes the value with a cast that matches the storage type. A boxed Int32 passed for a
        /// Double parameter throws InvalidCastException, which is caught, so nothing is set and no
        /// error is reported.
        /// </summary>
        public static void SetParameterValue(Autodesk.Revit.DB.FamilyManager familyManager, Autodesk.Revit.DB.FamilyParameter familyParameter, Object value)
        {
            try
            {
                switch (familyParameter.StorageType)
                {
                    case Autodesk.Revit.DB.StorageType.String:
                        // String parameters accept any value through ToString; a null value throws
                        // and is swallowed like any other failure.
                        familyManager.Set(familyParameter, value.ToString());
                        break;
                    case Autodesk.Revit.DB.StorageType.Double:
                        familyManager.Set(familyParameter, (Double)value);
                        break;
                    case Autodesk.Revit.DB.StorageType.ElementId:
                        familyManager.Set(familyParameter, (Autodesk.Revit.DB.ElementId)value);
                        break;
                    case Autodesk.Revit.DB.StorageType.Integer:
                        familyManager.Set(familyParameter, (Int32)value);
                        break;
                }
            }
            catch
            { }
            return;
        }

        /// <summary>
        /// Builds display text. Doubles use AsValueString, and element ids are shown by the
        /// referenced element's name, or empty if it does not resolve. Yes/No integers become
        /// "True" or "False" and other integers their decimal digits. A null type or any exception
        /// gives an empty string.
        /// </summary>
        public static String GetParameterValueAsString(Autodesk.Revit.DB.Document familyDocument, Autodesk.Revit.DB.FamilyType familyType, Autodesk.Revit.DB.FamilyParameter familyParameter)
        {
            try
            {
                if (familyType != null)
                {
                    switch (familyParameter.StorageType)
                    {
                        case Autodesk.Revit.DB.StorageType.Double:
                            return familyType.AsValueString(familyParameter);
                        case Autodesk.Revit.DB.StorageType.String:
                            return familyType.AsString(familyParameter);
                        case Autodesk.Revit.DB.StorageType.ElementId:
                            Autodesk.Revit.DB.ElementId fId = familyType.AsElementId(familyParameter);
                            Autodesk.Revit.DB.Element element = CollectorUtils.GetElement(familyDocument, fId);
                            if (element != null)
                                return element.Name;
                            else
                                return String.Empty;
                        case Autodesk.Revit.DB.StorageType.Integer:

                            // A Yes/No value of 1 gives "True"; any other stored integer, such as
                            // 0, gives "False".
                            if (familyParameter.Definition.GetDataType() == Autodesk.Revit.DB.SpecTypeId.Boolean.YesNo)
                            {
                                if (familyType.AsInteger(familyParameter) == 1)
                                    return true.ToString();
                                else
                                    return false.ToString();
                            }
                            else
                                return familyType.AsInteger(familyParameter).ToString();
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
            return String.Empty;
        }
    }
}
