/*
 * Compares families described by a library model (oFamily with its oType types and ParameterData
 * entries) against Revit Family elements in a document, and records each difference as a flag on
 * comparisionResult objects at family, type or parameter level.
 * CompareWithRevitFamilyForDifference is the entry point. It checks the category, marks library
 * types that have no symbol, and then compares type parameters and instance parameters for each
 * symbol matched by name. It returns true when the category differs or any result object has been
 * set. The library objects are the shared state: every comparison writes into them, and with
 * checkForNewTypes false the type list itself is trimmed. The remaining methods collect parameter
 * names and metadata across many library families, keyed by name, for listing and filtering.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.Extensions;
using EvriTra.ElementUtils;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using System.Linq;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    /// <summary>
    /// Contains usefull methods for getting/comparing family library folders data
    /// </summary>
    public class oFamilyUtils
    {
        #region Pull from folder
        /// <summary>
        /// Compare a family with an oFamily from library for differences
        /// Will fill FamilyComparisionResult objects with comparision result information if difference/s are detected
        /// </summary>
        /// <param name="family"></param>
        /// <returns></returns>
        public static bool CompareWithRevitFamilyForDifference(oFamily ofamily, Autodesk.Revit.DB.Family family, Document document, bool compareInstanceParameters, bool checkForNewTypes = true)
        {
            // At first this only records a category mismatch. If no comparisionResult turns up
            // below, it is the value returned.
            bool found = false;
            try
            {
                // A null family skips every comparison, so the return then depends only on result
                // objects already on ofamily.
                if (family != null)
                {
                    // CompareFamilyCategory returns true when the names differ, so found means "a
                    // difference was seen", not "a match was found".
                    if (CompareFamilyCategory(ofamily, family))
                    {
                        found = true;
                    }
                    var symbols = ElementInfoUtils.Symbols(family);
                    // A family without symbols, or a library family without a type list, gets no
                    // type or parameter comparison at all.
                    if (!symbols.IsNullOrEmptyIList() && ofamily.Types != null)
                    {
                        // doar pentru compararea parametrilor de tip de instanta
                        FamilyInstance instance = null;
                        // Searching for an instance scans the document, so it only runs on
                        // request. Otherwise instance stays null, and both comparison methods
                        // below handle a null instance.
                        if (compareInstanceParameters)
                        {
                            // cautam o instanta 
                            instance = GetInstanceOfFamily(family, document);
                        }

                        // This must run before the symbol loop. With checkForNewTypes false it
                        // removes unmatched library types from ofamily.Types, so the lookups below
                        // only see types that have a symbol.
                        CompareTypesWithFamilySymbols(ofamily, family, checkForNewTypes);

                        foreach (var symbol in symbols)
                        {
                            var symbolName = symbol.Name;
                            // A symbol with a blank name is matched under the family name, the
                            // same rule CompareTypesWithFamilySymbols uses, so the two methods
                            // pair the same types.
                            if (string.IsNullOrWhiteSpace(symbolName))
                            {
                                symbolName = family.Name;
                            }
                            // An exact name match is tried first. The case-insensitive lookup runs
                            // only when the exact one is empty. Example: symbol "Type A" with
                            // library types "type a" and "Type A" picks "Type A"; with only "type
                            // a" present, the fallback finds it.
                            var lookFor = ofamily.Types.Where(t => t.Name == symbolName);
                            if (lookFor == null || (lookFor != null && lookFor.Count() == 0))
                            {
                                lookFor = ofamily.Types.Where(t => t.Name.ToLower() == symbolName.ToLower());
                            }
                            if (lookFor != null && lookFor.Count() > 0)
                            {
                                // When several library types share the name, only the first one is
                                // compared.
                                oType type = lookFor.First();
                                // The comparison is skipped when the symbol exposes no parameters
                                // or the library type carries none.
                                bool updateParameters = symbol.ParametersSet().Size > 0 && type.Parameters != null;
                                if (updateParameters)
                                {
                                    // Type parameters are compared first, then instance
                                    // parameters. Both write into the same ParameterData result
                                    // objects, so flags from the two passes accumulate.
                                    CompareTypeParameters(ofamily, document, instance, symbol, type);
                                    CompareInstanceParameters(family, compareInstanceParameters, instance, symbol, type);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // Any exception in the block above is swallowed, and the answer is built from whatever
            // flags were set before it.
            if (ofamily.comparisionResult != null)
            {
                return true;
            }
            // These scans run only when found is false. A category difference already makes the
            // method return true.
            if (!found && ofamily.Types != null)
            {
                foreach (oType t in ofamily.Types)
                {
                    if (t != null && t.comparisionResult != null)
                    {
                        return true;
                    }
                }
            }
            // Parameter-level results are checked last. The first non-null result at any level
            // ends the search with true.
            if (!found && ofamily.Types != null)
            {
                foreach (oType t in ofamily.Types)
                {
                    if (t != null && t.Parameters != null)
                    {
                        foreach (ParameterData pt in t.Parameters)
                        {
                            if (pt != null && pt.comparisionResult != null)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            // Reached only when no result object exists. It is true only if the category differed.
            return found;
        }

        /// <summary>
        /// compare family parameters with instance values
        /// </summary>
        public static void CompareInstanceParameters(Autodesk.Revit.DB.Family family, bool compareInstanceParameters, Autodesk.Revit.DB.FamilyInstance instance, Autodesk.Revit.DB.FamilySymbol symbol, oType type)
        {
            // Every library parameter of the matched type is visited. Type parameters are only
            // checked for existence here, while instance parameters are compared against the
            // placed instance.
            foreach (ParameterData parameterData in type.Parameters)
            {
                // The type-level parameter is searched in the symbol, then in the family, then in
                // the instance. It is reported only where it turns up, or is missing everywhere.
                if (!parameterData.ParameterIsInstance) // if is not instance we have already checked thisparameter
                {
                    //not found/changed from instance to type/changed bi-name etc.
                    //test if it still exists if not created not found warnings
                    bool found = false;
                    // Matching is by definition name only, so a renamed parameter counts as
                    // missing.
                    foreach (Parameter p in symbol.ParametersSet())
                    {
                        if (p.Definition.Name == parameterData.ParameterName)
                        {
                            // parameter found in type parameters
                            // comparison already executed
                            found = true;
                            break;
                        }
                    }
                    if (!found && family.ParametersSet().Size > 0)
                    {
                        foreach (Parameter p in family.ParametersSet())
                        {
                            if (p.Definition.Name == parameterData.ParameterName)
                            {
                                // parameter found in family parameters
                                // comparison already executed
                                found = true;
                                break;
                            }
                        }
                    }
                    // Found only on the instance means the library lists the parameter as type
                    // while Revit holds it as instance, so it is flagged as differentIsInstance.
                    if (!found && instance != null)
                    {
                        //check in instance parameters
                        if (instance.GetOrderedParameters().Where(w => w.Definition.Name == parameterData.ParameterName).FirstOrDefault() != null)
                        {
                            parameterData.GetComparisionResultInstance().differentIsInstance = true;
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        //not found
                        if ((long)parameterData.BuiltInParam == (long)BuiltInParameter.INVALID)
                        {
                            // If getting the result object throws, the exception is swallowed and
                            // the parameter stays unflagged.
                            try
                            {
                                parameterData.GetComparisionResultInstance().differentParameterNotFound = true;
                            }
                            catch { }
                        }
                    }
                }
                else if (compareInstanceParameters && instance != null && instance.ParametersSet().Size > 0)
                {
                    // This branch runs only when instance comparison was requested and a placed
                    // instance with parameters was found.
                    bool found = false;
                    foreach (Parameter p in instance.ParametersSet())
                    {
                        if (p.Definition.Name == parameterData.ParameterName)
                        {
                            found = true;
                            // The first instance parameter with the same name is compared against
                            // the library data, with true passed where CompareTypeParameters
                            // passes false.
                            ParameterDataUtils.ComparaParameterToParameterData(p, parameterData, true);
                            break;
                        }
                    }
                    // The library has an instance parameter with this name that the placed
                    // instance lacks, so it is flagged as differentIsInstance.
                    if (!found)
                    {
                        // parameter is null but in the library we have a parameter with this name
                        // should have been is instance
                        try
                        {
                            parameterData.GetComparisionResultInstance().differentIsInstance = true;
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Compare family parameters with data from library
        /// </summary>
        public static void CompareTypeParameters(oFamily ofamily, Document document, FamilyInstance instance, FamilySymbol symbol, oType type)
        {
            // Builds a name lookup from symbol parameters, then family parameters. The first name
            // added wins, so a symbol parameter hides a family parameter of the same name, and
            // repeated names within a set keep their first entry.
            Dictionary<string, Parameter> symbolTypeParametersDictonary = new Dictionary<string, Parameter>();
            foreach (Parameter p in symbol.ParametersSet())
            {
                if (!symbolTypeParametersDictonary.ContainsKey(p.Definition.Name))
                {
                    symbolTypeParametersDictonary.Add(p.Definition.Name, p);
                }
            }

            if (symbol.Family != null)
            {
                foreach (Parameter p in symbol.Family.ParametersSet())
                {
                    if (!symbolTypeParametersDictonary.ContainsKey(p.Definition.Name))
                    {
                        symbolTypeParametersDictonary.Add(p.Definition.Name, p);
                    }
                }
            }

            // The decision to skip analytical parameters is made once, from the combined symbol
            // and family parameters, and applies to every library parameter below.
            bool skipAnalyticalParameters = CheckIfAnalyticalParametersShouldBeSkipped(symbolTypeParametersDictonary.Values.ToList());

            // Only library entries marked as type parameters are compared here. Instance entries
            // are handled by CompareInstanceParameters.
            foreach (ParameterData parameter in type.Parameters)
            {
                //we iterate only for parameters type
                if (parameter != null && !parameter.ParameterIsInstance)
                {
                    // When skipping, a built-in parameter whose enum name lowercases to start with
                    // "analytical_" is left out entirely: it gets no value check and no not-found
                    // flag.
                    if (skipAnalyticalParameters)
                    {
                        if ((long)parameter.BuiltInParam != (long)BuiltInParameter.INVALID)
                        {
                            if (parameter.BuiltInParam.ToString().ToLower().StartsWith("analytical_"))
                            {
                                //analytical parameters should be modified only if "Structural" analytical model is chosen on revit family instance
                                continue;
                            }
                        }
                    }
                    // A name match leads to a metadata comparison and possibly a value comparison.
                    // Without a match, the else branch looks the parameter up by other routes.
                    if (symbolTypeParametersDictonary.ContainsKey(parameter.ParameterName))
                    {
                        #region Compara tip-tip
                        // Metadata is compared first. The value comparison below runs only if that
                        // did not flag differentIsInstance.
                        ParameterDataUtils.ComparaParameterToParameterData(symbolTypeParametersDictonary[parameter.ParameterName], parameter, false);
                        try
                        {
                            if (parameter.comparisionResult == null || (parameter.comparisionResult != null && !parameter.comparisionResult.differentIsInstance))
                            {
                                // Values are compared only when the Revit storage type equals the
                                // library's storage type, so a value is never read under the wrong
                                // storage type.
                                if (symbolTypeParametersDictonary[parameter.ParameterName].StorageType == parameter.BuiltInStorageType)
                                {
                                    //compare symbol type parameter value with data from library
                                    CompareTypeParameterValue(ofamily, document, symbolTypeParametersDictonary[parameter.ParameterName], parameter);
                                }
                            }
                        }
                        catch { }
                        #endregion
                    }
                    else
                    {
                        // the symbol doesn't have the parameter identified by name
                        // we need to check instance parameters

                        //not found/changed from instance to type/changed bi-name etc.
                        //test if it still exists if not created not found warnings
                        try
                        {
                            // The lookup falls back to the built-in id, if the library has one, or
                            // else to the name: first on the symbol, then on its family.
                            Parameter tryToGetParameter = null;
                            if (symbolTypeParametersDictonary.ContainsKey(parameter.ParameterName))
                            {
                                tryToGetParameter = symbolTypeParametersDictonary[parameter.ParameterName];
                            }
                            else
                            {
                                if ((long)parameter.BuiltInParam != (long)BuiltInParameter.INVALID)
                                    tryToGetParameter = ParameterUtilsAc.GetParameter(symbol, parameter.BuiltInParam);
                                else
                                    tryToGetParameter = ParameterUtilsAc.GetParameter(symbol, parameter.ParameterName);
                            }
                            if (tryToGetParameter == null && symbol.Family != null)
                            {
                                if ((long)parameter.BuiltInParam != (long)BuiltInParameter.INVALID)
                                    tryToGetParameter = ParameterUtilsAc.GetParameter(symbol.Family, parameter.BuiltInParam);
                                else
                                    tryToGetParameter = ParameterUtilsAc.GetParameter(symbol.Family, parameter.ParameterName);
                            }
                            var assemblyBuiltIn = ParameterUtilsAc.GetAssemblyDescription();
                            // Stays true unless the parameter is located on the instance below.
                            // Together with a null lookup, it decides the not-found flag at the
                            // end.
                            bool foundby = true;
                            if (tryToGetParameter != null && (long)((InternalDefinition)tryToGetParameter.Definition).BuiltInParameter == -1001405L
                                && (long)((InternalDefinition)tryToGetParameter.Definition).BuiltInParameter == (long)assemblyBuiltIn
                                && (long)((InternalDefinition)tryToGetParameter.Definition).BuiltInParameter == -1006315L
                                && (long)((InternalDefinition)tryToGetParameter.Definition).BuiltInParameter == -1002110L
                                && (long)((InternalDefinition)tryToGetParameter.Definition).BuiltInParameter == -1002106L)
                            {
                                foundby = false;
                            }
                            // Only when neither the symbol nor the family yields the parameter,
                            // the placed instance is checked. A hit there means the library's type
                            // parameter is an instance parameter in Revit.
                            if (tryToGetParameter == null && instance != null)
                            {
                                //check in instance parameters
                                tryToGetParameter = instance.GetOrderedParameters().Where(w => w.Definition.Name == parameter.ParameterName).FirstOrDefault();
                                if (tryToGetParameter != null)
                                {
                                    foundby = false;
                                    parameter.GetComparisionResultInstance().differentIsInstance = true;
                                }
                            }
                            // The not-found flag is set only for library entries without a
                            // built-in id, and only when the lookups came up empty or foundby
                            // stayed true.
                            if ((tryToGetParameter == null || foundby) && (long)parameter.BuiltInParam == (long)BuiltInParameter.INVALID)
                            {
                                parameter.GetComparisionResultInstance().differentParameterNotFound = true;
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether analytical parameters are skipped when comparing type parameters.
        /// </summary>
        private static bool CheckIfAnalyticalParametersShouldBeSkipped(List<Parameter> symbolTypeParameters)
        {
            // Skipping is the default, kept when the checked parameter is absent or reading it
            // throws.
            bool skipAnalyticalParameters = true;
            try
            {
                // Searches the combined parameters for the built-in parameter cast from -1005439.
                var analyticalModelParam = symbolTypeParameters.Find(x => x.GetBuiltInParameterEnum() == (BuiltInParameter)(-1005439));
                if (analyticalModelParam != null)
                {
                    // Only the integer value 2 turns skipping off. Any other value keeps
                    // analytical parameters out of the comparison.
                    if (analyticalModelParam.AsInteger() == 2)
                        skipAnalyticalParameters = false;
                }
            }
            catch (Exception)
            {

            }
            return skipAnalyticalParameters;
        }

        /// <summary>
        /// compare family symbols with types from library
        /// </summary>
        public static void CompareTypesWithFamilySymbols(oFamily ofamily, Family family, bool checkForNewTypes = true)
        {
            // Each library type counts as found if any symbol name equals its name exactly or
            // ignoring case. A blank symbol name stands for the family name.
            foreach (oType type in ofamily.Types)
            {
                bool found = false;
                var symbols = ElementInfoUtils.Symbols(family);
                if (!symbols.IsNullOrEmptyIList())
                {
                    foreach (var symbol in symbols)
                    {
                        var symbolName = symbol.Name;
                        if (string.IsNullOrWhiteSpace(symbolName))
                        {
                            symbolName = family.Name;
                        }
                        if (symbolName == type.Name || symbolName.ToLower() == type.Name.ToLower())
                        {
                            found = true;
                            break;
                        }
                    }
                }
                // An unmatched type gets typeNotFound. An existing result object is reused, so
                // flags set earlier survive.
                if (!found)
                {
                    if (type.comparisionResult == null)
                    {
                        type.comparisionResult = new FamilyComparisionResult();
                    }
                    type.comparisionResult.typeNotFound = true;
                }
            }
            // With checkForNewTypes false, every type carrying typeNotFound is dropped from the
            // library list, including types flagged by an earlier call. Types without a result
            // object are kept by the null-conditional check.
            if (!checkForNewTypes)
            {
                // remove all types that were not found in the family
                ofamily.Types.RemoveAll(r => r.comparisionResult?.typeNotFound ?? false);
            }
        }

        /// <summary>
        /// Returns the family instance based on the input family
        /// </summary>
        public static FamilyInstance GetInstanceOfFamily(Family family, Document document)
        {
            // Walks the symbols in order and returns the first placed instance found. It returns
            // null when no symbol has an instance in the document.
            var symbols = ElementInfoUtils.Symbols(family);
            if (!symbols.IsNullOrEmptyIList())
            {
                foreach (var symbol in symbols)
                {
                    if (symbol != null)
                    {
                        if (symbol.Id != null)
                        {
                            // FamilyInstanceFilter limits the collector to instances of this
                            // symbol.
                            var fFilter = new FamilyInstanceFilter(document, symbol.Id);
                            var instances = new FilteredElementCollector(document).WherePasses(fFilter).ToElements();
                            if (instances != null)
                            {
                                if (instances.Count > 0)
                                {
                                    foreach (Element e in instances)
                                    {
                                        FamilyInstance i = e as FamilyInstance;
                                        if (i != null)
                                        {
                                            // The symbol id and family id are compared once more
                                            // through IntOrLong before accepting the instance.
                                            if (i.Symbol.Id.IntOrLong() == symbol.Id.IntOrLong() && i.Symbol.Family.Id.IntOrLong() == symbol.Family.Id.IntOrLong())
                                            {
                                                // same family, same family symbol
                                                return i;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compare the category name from library with the category of the family
        /// </summary>
        public static bool CompareFamilyCategory(oFamily ofamily, Family family)
        {
            // Returns true only for a real mismatch. A null family, a null category or a blank
            // category name all count as "no difference".
            if (family != null)
            {
                if (family.FamilyCategory != null)
                {
                    if (!string.IsNullOrWhiteSpace(family.FamilyCategory.Name))
                    {
                        // The comparison is ordinal and case-sensitive. Example: Revit "Doors"
                        // against library "doors" counts as different.
                        if (family.FamilyCategory.Name != ofamily.Category)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compare value of a Revit Parameter with it's compareable in the information
        /// form library
        /// </summary>
        /// <returns>True if different values</returns>
        public static bool CompareTypeParameterValue(oFamily ofamily, Document doc, Parameter p, ParameterData parameter)
        {
            // Picks a comparison rule by the Revit parameter's storage type. Any storage type not
            // listed leaves valueChanged false.
            bool valueChanged = false;
            try
            {
                switch (p.StorageType)
                {
                    case StorageType.Double:
                        #region StorageType.Double
                        // The raw API double is compared with ParameterApiValue, not with the
                        // display string, using the IsDoublesEqual extension.
                        if (!p.AsDouble().IsDoublesEqual(parameter.ParameterApiValue))
                        {
                            valueChanged = true;
                        }
                        #endregion
                        break;
                    case StorageType.ElementId:
                        #region StorageType.ElementId
                        var pId = p.AsElementId();
                        // Three cases count as a change: names differ, Revit has an element but
                        // the library is blank, or Revit has none but the library names one. When
                        // both are empty, nothing changes.
                        if (pId != ElementId.InvalidElementId && !string.IsNullOrWhiteSpace(parameter.ParameterValue))
                        {
                            var elem = CollectorUtils.GetElement(doc, pId);
                            // The element name is compared with all spaces removed, so "Steel
                            // Plate" equals "SteelPlate". An element that cannot be resolved gives
                            // null, which counts as a change.
                            if (elem?.Name.Trim().Replace(" ", "") != parameter.ParameterValue.Trim().Replace(" ", ""))
                            {
                                valueChanged = true;
                            }
                        }
                        else if (pId != ElementId.InvalidElementId && String.IsNullOrWhiteSpace(parameter.ParameterValue))
                        {
                            valueChanged = true;
                        }
                        else if (pId == ElementId.InvalidElementId && !String.IsNullOrWhiteSpace(parameter.ParameterValue))
                        {
                            valueChanged = true;
                        }
                        #endregion
                        break;
                    case StorageType.Integer:
                        #region StorageType.Integer
                        int val = p.AsInteger();

                        // Yes/No values are compared as the text of a bool. Example: val 1 gives
                        // "true", which equals library "True " after trim and lowercase. Any value
                        // other than 1 is compared as "false".
                        if (p.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                        {
                            if (val == 1)
                            {
                                if (Convert.ToString(true).Trim().ToLower() != parameter.ParameterValue.Trim().ToLower())
                                {
                                    valueChanged = true;
                                }
                            }
                            else
                            {
                                if (Convert.ToString(false).Trim().ToLower() != parameter.ParameterValue.Trim().ToLower())
                                {
                                    valueChanged = true;
                                }
                            }
                        }
                        else if ((long)((InternalDefinition)p.Definition).BuiltInParameter == -1012843L)
                        {
                            // built in categories hosting values
                            FamilyHostingBehavior v = FamilyHostingBehavior.None;
                            // The integer of the parameter matched by the built-in id in the
                            // else-if above is read as FamilyHostingBehavior, with None used if
                            // the cast throws.
                            try
                            {
                                v = (FamilyHostingBehavior)p.AsInteger();
                            }
                            catch
                            {
                                v = FamilyHostingBehavior.None;
                            }
                            // The host type mapped from the behaviour must appear, ignoring case,
                            // as a substring of the library's HostType. Otherwise the value counts
                            // as changed.
                            var type = HostTypeManager.GetFamilyHostType(v);
                            if (!ofamily.HostType.ToLower().Contains(type.ToString().ToLower()) || (string.IsNullOrWhiteSpace(ofamily.HostType) && !string.IsNullOrWhiteSpace(type.ToString())))
                            {
                                valueChanged = true;
                            }
                        }
                        else if (((InternalDefinition)p.Definition).Id.ToString() == "-1005439")
                        {
                            // For this definition id, a change is reported only when the library
                            // text parses as an integer and differs. Non-numeric library text
                            // never flags.
                            if (int.TryParse(parameter.ParameterValue.Trim(), out int resultInt) && val != resultInt)
                            {
                                valueChanged = true;
                            }
                        }
                        else
                        {
                            // Text is compared first, then the library text is parsed. Example:
                            // val 5 against "05" gives different text but parses to 5, so no
                            // change. val 0 against "" fails to parse but is zero, so no change.
                            // val 3 against "abc" is a change.
                            if (val.ToString().Trim() != parameter.ParameterValue.Trim())
                            {
                                if (int.TryParse(parameter.ParameterValue.Trim(), out int result))
                                {
                                    if (val != result)
                                    {
                                        valueChanged = true;
                                    }
                                }
                                else if (val != 0)
                                {
                                    valueChanged = true;
                                }
                            }
                        }
                        #endregion
                        break;
                    case StorageType.String:
                        #region StorageType.String
                        // When both strings are non-empty, they are compared trimmed and
                        // case-sensitive. Otherwise, "<None>" and blank text count as empty on
                        // both sides. Example: Revit "<None>" against library "" gives no change,
                        // while Revit "" against "abc" is a change.
                        var valueA = p.AsString();
                        if (!String.IsNullOrEmpty(valueA) && !String.IsNullOrEmpty(parameter.ParameterValue) && valueA.Trim() != parameter.ParameterValue.Trim())
                        {
                            valueChanged = true;
                        }
                        else if ((isNoneOrNullOrWhiteSpace(valueA) && !isNoneOrNullOrWhiteSpace(parameter.ParameterValue))
                                || (!isNoneOrNullOrWhiteSpace(valueA) && isNoneOrNullOrWhiteSpace(parameter.ParameterValue)))
                        {
                            valueChanged = true;
                        }
                        #endregion
                        break;
                }

            }
            catch
            {
                // On any exception, a change is reported only if the library has a value and the
                // Revit parameter holds none.
                if (!String.IsNullOrEmpty(parameter.ParameterValue) && !p.HasValue)
                {
                    valueChanged = true;
                }
            }

            // A detected change is flagged as differentTypeParameterValue. An existing result
            // object is reused, so earlier flags survive.
            if (valueChanged)
            {
                if (parameter.comparisionResult == null)
                    parameter.comparisionResult = new FamilyComparisionResult();
                parameter.comparisionResult.differentTypeParameterValue = true;
            }
            return valueChanged;

        }

        /// <summary>
        /// Removes every "&lt;None&gt;" substring before the blank test, and null counts as blank.
        /// Example: "&lt;None&gt;" and "  &lt;None&gt; " both give true.
        /// </summary>
        private static bool isNoneOrNullOrWhiteSpace(string value)
        {
            return String.IsNullOrWhiteSpace(value?.Replace("<None>", ""));
        }

        /// <summary>
        /// Iteratates through all types and assign the same status given by the parameters as input
        /// </summary>
        public static void AssignSameStatusForAllFamilyTypes(oFamily ofamily, string parameterName, bool differenceParameterGroup, bool differenceBuiltInParam, bool differenceParameterType,
            bool differenceParameterInstance, bool differenceParameterIsShared, bool differenceParameterNotFound = false)
        {
            // For each type, the flags passed as true are set on the first parameter with the
            // given name. Flags are only ever set, never cleared, and types without that parameter
            // are skipped.
            foreach (var type in ofamily.Types)
            {
                if (type != null)
                {
                    if (type.Parameters != null)
                    {
                        var lookFor = type.Parameters.Where(p => p.ParameterName == parameterName);
                        if (lookFor != null && lookFor.Count() > 0)
                        {
                            var pFound = lookFor.First();
                            if (pFound != null)
                            {
                                if (pFound.comparisionResult == null)
                                {
                                    pFound.comparisionResult = new FamilyComparisionResult();
                                }
                                if (differenceBuiltInParam)
                                {
                                    pFound.comparisionResult.differentBuiltInParameter = true;
                                }
                                if (differenceParameterType)
                                {
                                    pFound.comparisionResult.differentParameterType = true;
                                }
                                if (differenceParameterGroup)
                                {
                                    pFound.comparisionResult.differentParameterGroup = true;
                                }
                                if (differenceParameterIsShared)
                                {
                                    pFound.comparisionResult.differentIsShared = true;
                                }
                                if (differenceParameterInstance)
                                {
                                    pFound.comparisionResult.differentIsInstance = true;
                                }
                                if (differenceParameterNotFound)
                                {
                                    pFound.comparisionResult.differentParameterNotFound = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Common methods
        /// <summary>
        /// Returns a dictionary of parameter names as key and a ParameterInfo
        /// object as value
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, ElementExtentions.ParameterInfo> GetAllParameterAsParameterInfo(List<oFamily> families, bool addParamNameIfGuidIsDifferent = false)
        {
            // Merges all parameter data across the families, then builds one ParameterInfo per
            // name from the first ParameterData recorded for it. Any uncaught exception returns
            // null instead of a partial result.
            try
            {
                Dictionary<string, List<ParameterData>> parameterDataDict = new Dictionary<string, List<ParameterData>>();
                // Passed by ref because the callee replaces the dictionary, either with a sorted
                // copy or with null on failure, which the null check below handles.
                GetAllParameterNamesWithAllParameterDataForThem(families, ref parameterDataDict, addParamNameIfGuidIsDifferent);
                Dictionary<string, ElementExtentions.ParameterInfo> result = new Dictionary<string, ElementExtentions.ParameterInfo>();
                if (parameterDataDict != null)
                {
                    foreach (var parameter in parameterDataDict)
                    {
                        if (parameter.Value != null && parameter.Value.Count > 0)
                        {
                            if (!result.ContainsKey(parameter.Key))
                            {
                                ElementExtentions.ParameterInfo pInfo = new ElementExtentions.ParameterInfo();
                                pInfo.Name = parameter.Key;
                                pInfo.Group = parameter.Value[0].ParameterGroup;
                                // Each of these reads is guarded on its own, so a getter that
                                // throws leaves that one property at its default while the rest
                                // are still copied.
                                try
                                {
                                    pInfo.ParameterType = parameter.Value[0].BuiltInParameterType;
                                }
                                catch { }
                                try
                                {
                                    pInfo.StorageType = parameter.Value[0].BuiltInStorageType;
                                }
                                catch { }
                                try
                                {
                                    pInfo.Instance = parameter.Value[0].ParameterIsInstance;
                                }
                                catch { }
                                pInfo.FamilyParam = parameter.Value[0].IsFamilyParameter;
                                pInfo.IsShared = parameter.Value[0].isShared;
                                pInfo.IsReadOnly = parameter.Value[0].isReadOnly;
                                result.Add(parameter.Key, pInfo);
                            }
                        }
                    }
                }
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Collects every type and family parameter of the given families under a display name,
        /// with all ParameterData entries that share that name.
        /// </summary>
        public static void GetAllParameterNamesWithAllParameterDataForThem(List<oFamily> families, ref Dictionary<string, List<ParameterData>> parameterDataDict,
            bool addParamNameIfGuidIsDifferent = false)
        {
            // True when the name equals one of the fixed column names (category, path, family
            // name, insert type, unit system, type name), which would collide with those columns.
            bool ClashWithDefaultNames(string parameterName)
            {
                return (new List<string>()
                            {
                                SBGlobalConstants.ColumnName_Category,
                                SBGlobalConstants.ColumnName_Path,
                                SBGlobalConstants.ColumnName_FamilyName,
                                SBGlobalConstants.ColumnName_InsertType,
                                SBGlobalConstants.ColumnName_UnitSystem,
                                SBGlobalConstants.ColumnName_TypeName
                            }.Where(w => w == parameterName)).Any();
            }
            try
            {
                // A null dictionary passed by the caller is replaced, so entries are always added
                // to a live dictionary.
                if (parameterDataDict == null)
                {
                    parameterDataDict = new Dictionary<string, List<ParameterData>>();
                }

                // Flattens the families into family/type pairs, skipping families without types
                // and types without parameters.
                var allParameters = families
                    .Cast<oFamily>()
                    .Where(family => family.Types != null && family.Types.Count > 0)
                    .SelectMany(family => family.Types.Cast<oType>(),
                    (family, type) => new { family, type })
                    .Where(a => a.type.Parameters != null && a.type.Parameters.Count > 0)
                    .Select(a => new { a.family, a.type });

                foreach (var a in allParameters)
                {
                    var family = a.family;
                    var type = a.type;
                    foreach (var parameterData in type.Parameters)
                    {
                        string paramName = parameterData.ParameterName;
                        // Only shared parameters, and only when requested, may get the GUID
                        // suffix.
                        if (addParamNameIfGuidIsDifferent && parameterData.isShared)
                        {
                            // The suffix is added when this name occurs more than once across the
                            // type's parameters and the family parameters (after Union removes
                            // equal entries), or when it matches a column name. Example: shared
                            // "Width" with GUID g, also listed in family parameters, becomes
                            // "Width (g)".
                            if (type.Parameters.Where(w => w.ParameterName == parameterData.ParameterName)
                                                .Union(family.FamilyParameters.Where(w => w.ParameterName == parameterData.ParameterName))
                                                .Count() > 1 ||
                                ClashWithDefaultNames(parameterData.ParameterName))
                            {
                                paramName = paramName + " (" + parameterData.Guid + ")";
                            }
                        }
                        ParameterDataUtils.AddIfNotContains(paramName, parameterData, parameterDataDict);
                    }
                    // Family parameters are added under their plain name, once for each type of
                    // the family. AddIfNotContains receives the same entries again for every
                    // further type.
                    foreach (var parameterData in family.FamilyParameters)
                    {
                        ParameterDataUtils.AddIfNotContains(parameterData.ParameterName, parameterData, parameterDataDict);
                    }
                }
                if (parameterDataDict != null && parameterDataDict.Count > 0)
                {
                    // Rebuilds the dictionary by inserting entries in key order and assigns it
                    // back through ref.
                    parameterDataDict = parameterDataDict.OrderBy(x => x.Key)
                              .ToDictionary(k => k.Key, k => k.Value);
                }
            }
            catch
            {
                // On any failure the caller's dictionary is set to null, so callers must check for
                // null.
                parameterDataDict = null;
            }

        }

        /// <summary>
        /// Maps a filter field key to the matching family property. An unknown key returns null.
        /// The keys are distinct, so at most one branch assigns.
        /// </summary>
        public static object GetValueByFilterName(string filterField, oFamily family)
        {
            object value = null;
            if (filterField.Equals("mlCategory"))
            {
                value = family.Category;
            }
            if (filterField.Equals("mlFolder"))
            {
                value = family.FolderName;
            }
            if (filterField.Equals("mlUnitSystem"))
            {
                value = family.UnitType;
            }
            if (filterField.Equals("mlInsertType"))
            {
                var v = family.HostType;
                // The host type text is passed through CorrectBasedMessage, and the raw HostType
                // is kept when that yields an empty string.
                v = CommonFunctions.CommonFunctions.CorrectBasedMessage(v);
                if (string.IsNullOrEmpty(v))
                {
                    v = family.HostType;
                }
                value = v;
            }
            if (filterField.Equals("mlOmniClassTitle"))
            {
                value = family.OmniclassTitle;
            }
            if (filterField.Equals("mlVersion"))
            {
                // An empty version is shown as the localized "undefined" caption rather than null.
                if (!String.IsNullOrEmpty(family.Version))
                {
                    value = family.Version;
                }
                else
                {
                    value = Ac.Mui.Localization.GetString("globalCaptionUndifiend");
                }
            }
            return value;
        }

        /// <summary>
        /// Only the first type's parameters of each family are read, on the basis that types in a
        /// family share their parameter set. Names are appended in first-seen order, skipping names
        /// collected from earlier families.
        /// </summary>
        public static List<string> ExtractAllTypeParameterNames(List<oFamily> families)
        {
            List<string> parameterNames = new List<string>();
            foreach (oFamily family in families)
            {
                if (!CollectionUtils.IsEmptyIList(family.Types))
                {
                    // The check runs against names gathered so far, before this family's names are
                    // added.
                    List<ParameterData> parameters = family.Types[0].Parameters.FindAll(
                        pd => (!parameterNames.Any(n => n == pd.ParameterName))
                    );
                    if (!CollectionUtils.IsNullOrEmptyIList(parameters))
                    {
                        parameterNames.AddRange(parameters.Select(x => x.ParameterName).ToList());
                    }
                }
            }
            return parameterNames;
        }

        /// <summary>
        /// Same walk as the method above, but it keeps ParameterData objects and drops those equal,
        /// by Equals, to one already collected.
        /// </summary>
        public static List<ParameterData> ExtractAllTypeParameters(List<oFamily> families)
        {
            List<ParameterData> parameters = new List<ParameterData>();
            foreach (oFamily family in families)
            {
                if (!CollectionUtils.IsEmptyIList(family.Types))
                {
                    // Only the first type of each family is read. Families whose type list is
                    // empty are skipped.
                    List<ParameterData> pds = family.Types[0].Parameters.FindAll(
                        pd => (!parameters.Any(n => n.Equals(pd)))
                    );
                    if (!CollectionUtils.IsNullOrEmptyIList(pds))
                    {
                        parameters.AddRange(pds.Select(x => x).ToList());
                    }
                }
            }
            return parameters;
        }
        #endregion
    }
}
