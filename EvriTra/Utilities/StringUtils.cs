using System;

namespace EvriTra.Utilities
{
    /// <summary>
    /// String helpers for library paths and time stamps.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Undoes URL escaping (%20 and the like) in a stored path; null stays null.
        /// </summary>
        public static string DecodeString(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            try
            {
                return Uri.UnescapeDataString(value);
            }
            catch
            {
                return value;
            }
        }

        /// <summary>
        /// "yyyy-MM-dd H:mm", the form the library stores dates in; for a file name, "yyyy-MM-dd_H-mm".
        /// </summary>
        public static string GetTimestampWithHoursAndMinutes(this DateTime dateTime, bool forFileName = false)
        {
            return dateTime.ToString(forFileName ? "yyyy-MM-dd_H-mm" : "yyyy-MM-dd H:mm");
        }

        /// <summary>
        /// True for a 24-digit hexadecimal id, the form of the cloud library ids.
        /// </summary>
        public static bool IsValidObjectId(string id)
        {
            if (string.IsNullOrEmpty(id) || id.Length != 24)
            {
                return false;
            }

            foreach (var character in id)
            {
                if (!Uri.IsHexDigit(character))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
