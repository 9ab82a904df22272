namespace EvriTra.Common.Authorization
{
    /// <summary>
    /// Signs in again with what a previous sign-in left (a remembered token).
    /// </summary>
    public interface IRefreshLogin
    {
        void RefreshAuth();
    }
}
