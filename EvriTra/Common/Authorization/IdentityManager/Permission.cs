/*
 * Authorization.CanHandle matches Name by exact, case-sensitive string equality.
 */
namespace EvriTra.Common.Authorization.IdentityManager
{
    public class Permission : IPermission
    {
        public string Name { get; set; }

        public bool Allowed { get; set; }
    }
}
