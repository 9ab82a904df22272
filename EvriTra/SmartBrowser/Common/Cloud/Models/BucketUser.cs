using System.Collections.Generic;
using EvriTra.SmartBrowser.Common.Cloud.Interfaces;

namespace EvriTra.SmartBrowser.Common.Cloud.Models;

public class BucketUser
{
    public string user { get; set; }
    /// <summary>
    /// Starts empty, so a new instance never has null capabilities.
    /// </summary>
    public List<string> capabilities { get; set; } = new List<string>();

    public bool active { get; set; }
}
