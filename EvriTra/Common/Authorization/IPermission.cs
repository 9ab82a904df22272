/*
 * Authorization.CanHandle counts a held permission only when Allowed is true.
 */
namespace EvriTra.Common.Authorization
{
    public interface IPermission
    {
        string Name { get; set; }

        bool Allowed { get; set; }
    }
}
