/*
 * Compares Revit Parameter definitions with stored ParameterData records, copies ParameterData
 * into ParameterInfo objects, finds the parameters common to the lists of a string-keyed
 * dictionary, and formats a stored value as text for a given Document. The comparison overloads
 * write their findings into the record's comparisionResult, creating it when first needed, and one
 * overload also raises flags the caller owns. Duplicates are judged by ParameterData.Equals
 * through AddIfNotContains, so CollectCommonParameters and the oTypeUtils helpers depend on
 * whatever that equality defines. Most steps sit in their own try blocks, so a failing step is
 * skipped rather than ending the call.
 */
using EvriTra.ElementExtentions;
using EvriTra.ElementUtils;
using EvriTra.Revit.UnitUtilities;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    public class ParameterDataUtils
    {
        /// <summary>
        /// Checks five things in turn: built-in parameter id, data type, group, shared state and
        /// the instance flag. Each check has its own try, so a failing check skips only that check.
        /// For example, a Definition that is not an InternalDefinition makes the cast throw and
        /// skips the built-in id check. The ref flags are only ever set to true and never reset, so
        /// callers must start them at false. Callers can also gather results over several calls.
        /// Each flag is raised together with the matching field on comparisionResult.
        /// </summary>
        internal static void ComparaParameterToParameterData(ref bool differenceParameterGroup, ref bool differenceBuiltInParam, ref bool differenceParameterType, ref bool differenceParameterInstance, ref bool differenceParameterIsShared, Parameter p, ParameterData parameter, bool omitInstanceCheck = false)
        {
            // With either argument null nothing is compared, and the flags keep their incoming
            // values.
            if (parameter != null && p != null)
            {
                try
                {
                    if (parameter.BuiltInParam != ((InternalDefinition)p.Definition).BuiltInParameter)
                    {
                        differenceBuiltInParam = true;
                        // comparisionResult is created the first time any check finds a
                        // difference, so a record with no differences keeps it null.
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentBuiltInParameter = true;
                    }
                }
                catch { }

                try
                {
                    if (parameter.BuiltInParameterType != p.Definition.GetDataType())
                    {
                        differenceParameterType = true;
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentParameterType = true;
                    }
                }
                catch { }

                try
                {
                    // The group is compared against the value
                    // ParameterUtilsAc.GetParameterGroupForgeId returns for the definition.
                    if (parameter.BuiltInParamGroup != ParameterUtilsAc.GetParameterGroupForgeId(p.Definition))
                    {
                        differenceParameterGroup = true;
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentParameterGroup = true;
                    }
                }
                catch { }

                try
                {
                    if (p.IsShared != parameter.isShared)
                    {
                        differenceParameterIsShared = true;
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentIsShared = true;
                    }
                }
                catch { }

                try
                {
                    // Passing omitInstanceCheck as true skips this check entirely.
                    if (!omitInstanceCheck && parameter.ParameterIsInstance)
                    {
                        differenceParameterInstance = true;
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentIsInstance = true;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs the same five checks as the overload above, but records them only on
        /// parameter.comparisionResult, for callers that need no aggregate flags.
        /// </summary>
        internal static void ComparaParameterToParameterData(Parameter p, ParameterData parameter, bool omitInstanceCheck = false)
        {
            if (parameter != null && p != null)
            {
                try
                {
                    if (parameter.BuiltInParam != ((InternalDefinition)p.Definition).BuiltInParameter)
                    {
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentBuiltInParameter = true;
                    }
                }
                catch { }

                try
                {
                    if (parameter.BuiltInParameterType != p.Definition.GetDataType())
                    {
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentParameterType = true;
                    }
                }
                catch { }

                try
                {
                    if (parameter.BuiltInParamGroup != ParameterUtilsAc.GetParameterGroupForgeId(p.Definition))
                    {
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentParameterGroup = true;
                    }
                }
                catch { }

                try
                {
                    if (p.IsShared != parameter.isShared)
                    {
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentIsShared = true;
                    }
                }
                catch { }

                try
                {
                    if (!omitInstanceCheck && parameter.ParameterIsInstance)
                    {
                        if (parameter.comparisionResult == null)
                        {
                            parameter.comparisionResult = new FamilyComparisionResult();
                        }
                        parameter.comparisionResult.differentIsInstance = true;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Builds a light ParameterInfo for each record. It copies name, group, type, storage type,
        /// instance, shared state, GUID and read-only. It leaves out the built-in id, unit flag,
        /// formula, group id and values that CreateParameterInfoFromParameterData also copies. Null
        /// or empty input returns null, not an empty list, so callers must null-check the result.
        /// </summary>
        internal static List<ParameterInfo> ConvertParameterDataToParameterInfo(List<ParameterData> parametersData)
        {
            if (parametersData != null && parametersData.Count > 0)
            {
                List<ParameterInfo> parameterInfos = new List<ParameterInfo>();

                foreach (var p in parametersData)
                {
                        // Name and group are copied outside any try, so a null record in the list
                        // throws and ends the whole conversion.
                        ParameterInfo parameterInfo = new ParameterInfo();
                        parameterInfo.Name = p.ParameterName;
                        parameterInfo.Group = p.ParameterGroup;

                    // Each of these getters is read in its own try. If one throws, that
                    // ParameterInfo property keeps its default and the record is still added.
                    try
                    {
                        parameterInfo.ParameterType = p.BuiltInParameterType;
                    }
                    catch { }


                    try
                    {
                        parameterInfo.StorageType = p.BuiltInStorageType;
                    }
                    catch { }

                    try
                    {
                        parameterInfo.Instance = p.ParameterIsInstance;
                    }
                    catch { }

                        parameterInfo.IsShared = p.isShared;
                        parameterInfo.SharedGUID = p.Guid;
                        parameterInfo.IsReadOnly = p.isReadOnly;

                        parameterInfos.Add(parameterInfo);
                    
                }

                return parameterInfos;
            }


            return null;
        }

        /// <summary>
        /// Keeps the same contract as ConvertParameterDataToParameterInfo, returning null for null
        /// or empty input. Each element, though, gets the full copy from
        /// CreateParameterInfoFromParameterData.
        /// </summary>
        internal static List<ParameterInfo> ConvertParameterDataToParameterInfoFull(List<ParameterData> parametersData)
        {
            if (parametersData != null && parametersData.Count > 0)
            {
                List<ParameterInfo> parameterInfos = new List<ParameterInfo>();

                foreach (var p in parametersData)
                {
                    ParameterInfo parameterInfo = CreateParameterInfoFromParameterData(p);
                    if (parameterInfo != null)
                    {
                        parameterInfos.Add(parameterInfo);
                    }
                }

                return parameterInfos;
            }

            return null;
        }

        /// <summary>
        /// Copies every ParameterInfo field this class fills from one record. p must not be null,
        /// because the first property read is outside any try. Getters wrapped in try leave their
        /// target at its default when they throw. The plain copies (shared, GUID, read-only,
        /// formula and both values) are not guarded.
        /// </summary>
        public static ParameterInfo CreateParameterInfoFromParameterData(ParameterData p)
        {
            ParameterInfo parameterInfo = new ParameterInfo();
            parameterInfo.Name = p.ParameterName;
            parameterInfo.Group = p.ParameterGroup;

            try
            {
                parameterInfo.ParameterType = p.BuiltInParameterType;
            }
            catch { }

            try
            {
                parameterInfo.StorageType = p.BuiltInStorageType;
            }
            catch { }

            try
            {
                parameterInfo.Instance = p.ParameterIsInstance;
            }
            catch { }

            parameterInfo.IsShared = p.isShared;
            parameterInfo.SharedGUID = p.Guid;
            parameterInfo.IsReadOnly = p.isReadOnly;

            try
            {
                parameterInfo.BuiltinParam = p.BuiltInParam;
            }
            catch { }

            try
            {
                parameterInfo.DisplayUnitType = p.DisplayUnitTypeParameter;
            }
            catch { }

            parameterInfo.IsDeterminedByFormula = p.IsDeterminedByFormula;
            parameterInfo.Formula = p.Formula;

            try
            {
                parameterInfo.ParameterGroup = p.BuiltInParamGroup;
            }
            catch { }

            // Both the stored display string and the raw API double are copied.
            // GetParameterValueStringByProject shows that unit conversion works from the double.
            parameterInfo.Value = p.ParameterValue;
            parameterInfo.ApiValueDouble = p.ParameterApiValue;

            return parameterInfo;
        }

        /// <summary>
        /// Returns the parameters that have an equal record, by ParameterData.Equals, in the list
        /// of every other key whose list is non-empty. Keys with null or empty lists are ignored
        /// rather than rejecting anything. Example: {A:[x,y], B:[x], C:null} yields [x]. y has no
        /// equal in B, and x is added once because AddIfNotContains drops the equal copy met under
        /// B. With a single key, all its non-null parameters are returned.
        /// </summary>
        internal static List<ParameterData> CollectCommonParameters(Dictionary<string, List<ParameterData>> familyParametersDic)
        {
            // This list is returned even when an exception cuts the scan short, so callers get the
            // parameters found so far and never null.
            List<ParameterData> sharedParameters = new List<ParameterData>();
            try
            {
                if (familyParametersDic != null && familyParametersDic.Count > 0)
                {
                    foreach (var i in familyParametersDic)
                    {
                        if (i.Value != null && i.Value.Count > 0)
                        {
                            foreach (var parameter in i.Value)
                            {
                                if (parameter != null)
                                {
                                    bool differenceParameterIsShared = false;
                                    bool differenceBuiltInParam = false;
                                    bool differenceParameterType = false;
                                    bool differenceParameterGroup = false;

                                    foreach (var other in familyParametersDic)
                                    {
                                        if (other.Key != i.Key && other.Value != null && other.Value.Count > 0)
                                        {
                                            // This is a linear search for each other key, so the
                                            // whole pass grows roughly with the square of the
                                            // total number of parameters.
                                            var pDifference = other.Value.Where(o => o.Equals(parameter)).FirstOrDefault();

                                            // One missing match is enough to reject the parameter,
                                            // so the remaining keys are not searched.
                                            if (pDifference == null)
                                            {
                                                differenceParameterIsShared = true;
                                                differenceBuiltInParam = true;
                                                differenceParameterGroup = true;
                                                differenceParameterType = true;

                                                break;
                                            }                                                                                        
                                        }
                                    }

                                    if (!differenceBuiltInParam
                                        && !differenceParameterGroup
                                        && !differenceParameterIsShared
                                        && !differenceParameterType)
                                    {
                                        AddIfNotContains(parameter, sharedParameters);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return sharedParameters;

        }

        /// <summary>
        /// Creates the key's list on first use, then defers to the list overload, so each name maps
        /// to a list of records that are distinct by Equals. Exceptions are logged, not thrown.
        /// </summary>
        internal static void AddIfNotContains(string parameterName, ParameterData parameterData, Dictionary<string, List<ParameterData>> parameterDataDict)
        {
            try
            {
                if (parameterDataDict == null)
                { parameterDataDict = new Dictionary<string, List<ParameterData>>(); }

                if (!parameterDataDict.ContainsKey(parameterName))
                { parameterDataDict.Add(parameterName, new List<ParameterData>()); }

                AddIfNotContains(parameterData, parameterDataDict[parameterName]);
            }
            catch (Exception ex) { Revit.SmartBrowser.LoggerUtilities.LoggingUtilities.WriteToLogFile(ex); }
        }

        /// <summary>
        /// Appends parameterData unless an equal record, by ParameterData.Equals, is already
        /// present. A null parameterData is ignored. Exceptions, such as a null element in the list
        /// making Equals throw, are logged instead of thrown.
        /// </summary>
        internal static void AddIfNotContains(ParameterData parameterData, List<ParameterData> parametersDataList)
        {
            try
            {
                if (parameterData != null)
                {
                    if (parametersDataList == null)
                    { 
                        parametersDataList = new List<ParameterData>() 
                        { 
                            parameterData 
                        }; 
                    }
                    else
                    {
                        bool ifExists = parametersDataList.Any(p => p.Equals(parameterData));
                        if (!ifExists)
                        {
                            parametersDataList.Add(parameterData);
                        }
                    }
                }
            }
            catch (Exception ex) { Revit.SmartBrowser.LoggerUtilities.LoggingUtilities.WriteToLogFile(ex); }
        }


        /// <summary>
        /// Returns the text to show for a stored value in the given document. It returns an empty
        /// string when document or parameterData is null or when any step throws, including a null
        /// ParameterValue reaching Trim.
        /// </summary>
        internal static string GetParameterValueStringByProject(ParameterData parameterData, Document document, bool addUnitSymbol = true, bool forEditing = true)
        {
            string parameterStringValue = string.Empty;
            if (document != null)
            {
                if (parameterData != null)
                {
                    try
                    {


                        // For values with a display unit, the API double is converted by MyUnit
                        // for this document, passing addUnitSymbol and forEditing through. The
                        // converted text is used only when the converter reports the value as an
                        // integer through isInteger. Otherwise the stored ParameterValue is
                        // returned, trimmed.
                        if (parameterData.DisplayUnitTypeParameter)
                        {
                            bool isInteger = false;
                            string convertedToUnit = MyUnit.ConvertFromApiToVisibleStringValue(parameterData.ParameterApiValue, document, parameterData.BuiltInParameterType, ref isInteger, addUnitSymbol, null, forEditing);

                            if (isInteger)
                            {
                                parameterStringValue = convertedToUnit;
                            }
                            else
                            {
                                parameterStringValue = parameterData.ParameterValue.Trim();
                            }
                        }
                        else
                        {
                            // Values without a display unit are returned as stored, with
                            // surrounding whitespace trimmed.
                            parameterStringValue = parameterData.ParameterValue.Trim();
                        }
                    }
                    catch { }
                }
            }
            return parameterStringValue;
        }


    }
}
