using System.Net.NetworkInformation;
using EvriTra.SmartBrowser.Common.Cloud.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using System.Collections.Specialized;
using System.Web;
using EvriTra.SmartBrowser.Common.Constants;

namespace EvriTra.SmartBrowser.Common.Cloud.Models
{
    public class BucketGroup
    {
        public string id { get; set; }
        public string label { get; set; }
        public NameValueCollection query { get; set; }
        
        /// <summary>
        /// The query string, for example workspace=w1, is parsed into a collection. An empty string
        /// gives an empty collection.
        /// </summary>
        public BucketGroup(string label, string query, string id)
        {
            this.label = label;
            this.query = HttpUtility.ParseQueryString(query);
            this.id = id;
        }
    }
}
