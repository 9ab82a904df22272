/*
 * Declares the two workspace lookups, all workspaces or one organization's, that
 * CachedWorkspaceClient caches around another implementation.
 */
using System.Collections.Generic;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;

namespace EvriTra.SmartBrowser.Common.Cloud.Clients.WorkspaceClients;

public interface IWorkspaceClient
{
    ApiResponse<List<Workspace>> Get();

    ApiResponse<List<Workspace>> Get(string organizationId);
}
