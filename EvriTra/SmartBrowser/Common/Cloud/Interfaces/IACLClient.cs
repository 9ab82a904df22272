/*
 * Declares one call that returns, in an ApiResponse, the permission strings for a user on an
 * IACLModel target.
 */
using System.Collections.Generic;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;

namespace EvriTra.SmartBrowser.Common.Cloud.Interfaces;

public interface IACLClient
{
    ApiResponse<List<string>> GetPermissions(IACLModel target, User user);
}
