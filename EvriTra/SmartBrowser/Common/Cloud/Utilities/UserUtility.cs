/*
 * Exposes the API client's current user, read afresh on each call from the client captured at type
 * initialization.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Models;

namespace EvriTra.SmartBrowser.Common.Cloud.Utilities;

public class UserUtility
{
    private static ApiClient _apiClient = ApiClient.GetInstance();

    public static User GetCurrentUser()
    {
        return _apiClient.CurrentUser;
    }
}
