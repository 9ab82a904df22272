/*
 * Works over lists of oType family types. It gathers the parameters that every type carries,
 * optionally only those with a non-blank value, and makes a type name unique by appending a
 * counter. GetAllParametersFromFamilyTypes asks CheckIfParameterIsInAllFamilyTypes about each
 * candidate and removes duplicates through ParameterDataUtils.AddIfNotContains. Both presence and
 * uniqueness therefore follow ParameterData.Equals.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    public class oTypeUtils
    {
        /// <summary>
        /// Sorts each type's Parameters by name and writes the sorted list back to the type, so the
        /// input types are changed. A parameter qualifies when every type has an equal record. With
        /// checkIfNotEmpty set, the type's own record and each matched record must also have a
        /// non-blank value. The first qualifying copy wins, and equal copies from later types are
        /// dropped. Null or empty types yield an empty list, and an exception returns what was
        /// gathered so far.
        /// </summary>
        public static List<ParameterData> GetAllParametersFromFamilyTypes(List<oType> types, bool checkIfNotEmpty = true)
        {
            List<ParameterData> returnList = new List<ParameterData>();

            try
            {
                if (types != null && types.Count > 0)
                {
                    foreach (var type in types)
                    {
                        if (type.Parameters != null && type.Parameters.Count > 0)
                        {

                            type.Parameters = type.Parameters.OrderBy(x => x.ParameterName)
                                    .ToList();

                            foreach (var parameter in type.Parameters)
                            {
                                if (CheckIfParameterIsInAllFamilyTypes(types, parameter, checkIfNotEmpty))
                                {
                                    if (!checkIfNotEmpty || !string.IsNullOrWhiteSpace(parameter.ParameterValue))
                                    {
                                        ParameterDataUtils.AddIfNotContains(parameter, returnList);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return returnList;
        }

        /// <summary>
        /// Returns false for a null or empty types list. It also returns false for a type with no
        /// equal record, including one whose Parameters is null. With checkIfNotEmpty set, a
        /// matched record with a blank value also gives false. Otherwise it returns true. Only the
        /// first equal record in each type is checked.
        /// </summary>
        public static bool CheckIfParameterIsInAllFamilyTypes(List<oType> types, ParameterData parameterData, bool checkIfNotEmpty)
        {
            bool returnResult = true;
            try
            {
                if (types != null && types.Count > 0)
                {
                    foreach (var type in types)
                    {
                        var found = type.Parameters?.Where(p => p.Equals(parameterData)).FirstOrDefault();

                        if (found == null)
                        {
                            returnResult = false;
                            break;
                        }

                        if (checkIfNotEmpty && string.IsNullOrWhiteSpace(found.ParameterValue))
                        {
                            returnResult = false;
                            break;
                        }
                    }
                }
                else returnResult = false;
            }
            catch { }

            return returnResult;
        }

        /// <summary>
        /// Appends " (n)" to the original name, trying n = 1, 2 and so on until no type in types
        /// has that exact, case-sensitive name. The suffix is always built from originalName, so
        /// suffixes never stack. Example: with types named "Door" and "Door (1)", "Door" becomes
        /// "Door (2)".
        /// </summary>
        public static void CorrectNameByAddingNumber(ref string name, List<oType> types)
        {
            int number = 1;
            bool searching = true;
            string originalName = name;

            while (searching)
            {
                bool isUnique = true;
                foreach (var type in types)
                {
                    if (type.Name == name)
                    {
                        isUnique = false;
                        break;
                    }
                }

                if (isUnique)
                {
                    searching = false;
                }
                else
                {
                    name = originalName + " (" + number.ToString() + ")";
                    number++;
                }
            }
        }
    }
}
