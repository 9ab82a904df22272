using System.Text.RegularExpressions;

namespace EvriTra.Utilities
{
    public static class StringUtils
    {
        /// <summary>
        /// True for an object id as the cloud library service gives them: 24 hexadecimal digits.
        /// </summary>
        public static bool IsValidObjectId(string id)
        {
            return id != null && Regex.IsMatch(id, "^[0-9a-fA-F]{24}$");
        }
    }
}
