/*
 * Turns each public property of an object into a query key named after it, holding the value's
 * text.
 */
using System.Collections.Specialized;
using System.Web;

namespace EvriTra.SmartBrowser.Common.Cloud.Misc;

public class ApiUtils
{
    public static NameValueCollection ObjectToQuery(object obj)
    {
        var query = HttpUtility.ParseQueryString(string.Empty);
        var sourceType = obj.GetType();
        foreach(var prop in sourceType.GetProperties())
        {
            // A null property value throws here, since ToString is called on it directly.
            query.Add(prop.Name, prop.GetValue(obj, null).ToString());
        }

        return query;
    }
}
