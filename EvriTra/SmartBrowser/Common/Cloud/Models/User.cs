/*
 * Models an account and merges its permissions and features across every organization the
 * organization client returns, giving one list of allowed permissions.
 */
using EvriTra.Common.Authorization;
using EvriTra.Common.Authorization.IdentityManager;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using System.Net;

namespace EvriTra.SmartBrowser.Common.Cloud.Models
{
    
    public class User : IUser
    {
        private OrganizationClient _client = OrganizationClient.GetInstance();
        public string _id;
        public string email;

        /// <summary>  
        /// Gets permissions associated to a user for all organizations 
        /// </summary>
        public List<IPermission> GetPermissions()
        {
            var permisssions = new List<IPermission>();
            
            var organizations = _client.Fetch();
            // If the organization list can't be fetched with status OK, the user gets no
            // permissions at all.
            if (organizations.statusCode != HttpStatusCode.OK)
            {
                return permisssions;
            }

            foreach(var organization in organizations.data)
            {
                // Names already in the list are skipped, so a permission granted by several
                // organizations appears once; every entry is marked allowed.
                permisssions.AddRange(organization.GetPermissions(this)
                    .Where(w => !permisssions.Select(s => s.Name).Contains(w))
                    .Select(s => new Permission()
                    {
                        Name = s,
                        Allowed = true
                    })
                );
                // Features get a feature_ prefix before the duplicate check. The feature modify
                // becomes feature_modify, which matches PermissionConstants.FamilyModifyPermission
                // and can't collide with a plain permission named modify.
                permisssions.AddRange(organization.GetFeatures(this)
                    .Where(w => !permisssions.Select(s => s.Name).Contains($"feature_{w}"))
                    .Select(s => new Permission()
                    {
                        Name = $"feature_{s}",
                        Allowed = true
                    }));
            }
            return permisssions;
        }
    }
}
