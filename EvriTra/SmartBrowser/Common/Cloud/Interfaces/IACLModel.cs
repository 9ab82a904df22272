using System.Collections.Generic;
using EvriTra.SmartBrowser.Common.Cloud.Models;

namespace EvriTra.SmartBrowser.Common.Cloud.Interfaces;

/// <summary>
/// Interface for objects that uses acl
/// </summary>
public interface IACLModel
{
    string _id { get; set; }

    /// <summary>
    /// The overloads with a User check against that user. The others take no user argument.
    /// </summary>
    List<string> GetPermissions(User user);

    List<string> GetPermissions();

    /// <summary>
    /// Answers for a single permission string, where GetPermissions returns the whole list.
    /// </summary>
    bool Can(string permission);

    bool Can(string permission, User user);
}
