/*
 * Wraps an IWorkspaceClient so that both workspace lookups read through an ICacheManager. The full
 * list is cached under one fixed key, and each organization's list under its own prefixed key. The
 * wrapped client is called only from the factory lambdas passed to the cache manager.
 */
using System.Collections.Generic;
using EvriTra.Common.Services.Caching;
using EvriTra.SmartBrowser.Common.Cloud.Clients.WorkspaceClients;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;

namespace EvriTra.SmartBrowser.Common.Caches;

public class CachedWorkspaceClient : IWorkspaceClient
{
    #region fields

    private IWorkspaceClient _workspaceClient;

    private ICacheManager _cacheService;
    private readonly string _allWorkspacesKey = "All";
    private readonly string _workspacesByOrganizationKey = "WorkspacesByOrganization_";

    #endregion 
    
    #region constructor

    public CachedWorkspaceClient(IWorkspaceClient workspaceClient, ICacheManager cacheService)
    {
        _workspaceClient = workspaceClient;
        _cacheService = cacheService;
    }
    
    #endregion

    #region methods

    public ApiResponse<List<Workspace>> Get()
    {
        return _cacheService.Get(_allWorkspacesKey, () => _workspaceClient.Get());
    }

    public ApiResponse<List<Workspace>> Get(string organizationId)
    {
        // The key is the prefix plus the id. For example, organization "42" gives
        // "WorkspacesByOrganization_42", so each organization gets a separate entry. A null id
        // yields the bare prefix.
        return _cacheService.Get(_workspacesByOrganizationKey + organizationId, () => _workspaceClient.Get(organizationId));
    }

    #endregion

}
