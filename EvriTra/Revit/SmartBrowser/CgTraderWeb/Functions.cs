using System;
using System.Collections.Generic;
using System.Linq;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.WebUtils;

namespace EvriTra.Revit.SmartBrowser.CgTraderWeb
{
    public static class Functions
    {
        /// <summary>
        /// The form of a save time in a file name (GetTimestampWithHoursAndMinutesS for a file).
        /// </summary>
        public const string TimestampForFileNameFormat = "yyyy-MM-dd_HH-mm-ss";

        /// <summary>
        /// The first of the families that comes from the web (its path is a web address); null
        /// when none does.
        /// </summary>
        public static oFamily GetFamilyFromWeb(List<oFamily> families)
        {
            return families?.FirstOrDefault(f => f != null && URLUtils.IsValidURL(f.Path));
        }

        /// <summary>
        /// Milliseconds since 1 January 1970 (UTC) of the given time.
        /// </summary>
        public static long GetTimestampWithMiliseconds(DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        /// <summary>
        /// "yyyy-MM-dd H:mm"; for a file name "yyyy-MM-dd_H-mm".
        /// </summary>
        public static string GetTimestampWithHoursAndMinutes(DateTime dateTime, bool forFileName = false)
        {
            return EvriTra.Utilities.StringUtils.GetTimestampWithHoursAndMinutes(dateTime, forFileName);
        }

        /// <summary>
        /// With seconds: "yyyy-MM-dd HH:mm:ss"; for a file name "yyyy-MM-dd_HH-mm-ss".
        /// </summary>
        public static string GetTimestampWithHoursAndMinutesS(DateTime dateTime, bool forFileName = false)
        {
            return dateTime.ToString(forFileName ? TimestampForFileNameFormat : "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
