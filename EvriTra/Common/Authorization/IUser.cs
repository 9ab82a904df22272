namespace EvriTra.Common.Authorization
{
    /// <summary>
    /// A signed-in user as the authorization sees it: the permissions it holds.
    /// </summary>
    public interface IUser
    {
        List<IPermission> GetPermissions();
    }
}
