namespace EvriTra.Common.Authorization
{
    /// <summary>
    /// Asks for the sign-in view to be shown.
    /// </summary>
    public interface ILoginViewProvider
    {
        void Provide();
    }
}
