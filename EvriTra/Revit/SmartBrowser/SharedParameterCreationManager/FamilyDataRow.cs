/*
 * Wraps one row of split text values with a name-to-column map, returning fields by position or by
 * name and converting them to double or bool. Numbers in the row are expected to use "." as the
 * decimal separator and are rewritten to the current culture's separator before parsing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using EvriTra.Utilities;
using System.IO.Packaging;
using EvriTra.Revit.SmartBrowser.SharedParameterCreationManager;
using System.Globalization;

namespace EvriTra.Revit.SmartBrowser.SharedParameterCreationManager
{
    public class FamilyDataRow
    {
        private string[] dataLine;
        private Dictionary<string, int> parameterIndex;
        private bool replace;

        internal FamilyDataRow(string[] dataLine, Dictionary<string, int> parameterIndex)
        {
            this.dataLine = dataLine; this.parameterIndex = parameterIndex;
            // Worked out once per row: under a culture whose separator is ",", "1.5" becomes "1,5"
            // before parsing.
            replace = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".";
        }

        public string this[int key]
        {
            get { return dataLine[key]; }

        }

        public string this[string key]
        {
            // A name missing from the map throws KeyNotFoundException.
            get { return dataLine[parameterIndex[key]]; }

        }

        public double GetAsDouble(string key)
        {
            string val = dataLine[parameterIndex[key]];
            if (replace) { val = val.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator); }
            return double.Parse(val);
        }


        public bool GetAsBool(string key)
        {
            // Only values strictly above zero count as true, so "0" and negatives give false; text
            // that fails to parse throws.
            if (GetAsDouble(key)> 0) { return true; }
            return false;
        }
    }
}
