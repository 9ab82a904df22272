/*
 * Lists workspaces, either all of them or those of one organization, and reads a user's
 * permissions on one workspace. All requests go through the signed-in ApiClient.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients.WorkspaceClients;
using EvriTra.SmartBrowser.Common.Cloud.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Constants;
using System.Net.Http;

namespace EvriTra.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// Workspaces of the cloud library service and their permissions.
    /// </summary>
    public class WorkspaceClient : IWorkspaceClient, IACLClient
    {
        private static WorkspaceClient _instance;

        public static WorkspaceClient GetInstance()
        {
            return _instance ??= new WorkspaceClient();
        }

        /// <summary>
        /// The URL is rebuilt on each read, so it follows whatever SBApiUrl gives at the time of
        /// the call.
        /// </summary>
        private static string Url => GlobalConstants.SBApiUrl + "/workspaces";

        public ApiResponse<List<Workspace>> Get()
        {
            return ApiClient.GetInstance().Send<List<Workspace>>(HttpMethod.Get, Url);
        }

        /// <summary>
        /// A null organization id is sent as an empty parameter, giving
        /// .../workspaces?organization= rather than throwing.
        /// </summary>
        public ApiResponse<List<Workspace>> Get(string organizationId)
        {
            return ApiClient.GetInstance().Send<List<Workspace>>(HttpMethod.Get, Url + "?organization=" + Uri.EscapeDataString(organizationId ?? ""));
        }

        /// <summary>
        /// The URL has the same shape as the organization permission call. A null user sends an
        /// empty user value, while a null target or target id throws before the request is made.
        /// </summary>
        public ApiResponse<List<string>> GetPermissions(IACLModel target, User user)
        {
            return ApiClient.GetInstance().Send<List<string>>(HttpMethod.Get,
                $"{Url}/{Uri.EscapeDataString(target._id)}/permissions?user={Uri.EscapeDataString(user?._id ?? "")}");
        }
    }
}
