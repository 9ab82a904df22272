namespace EvriTra.Common.Authorization
{
    /// <summary>
    /// A command that the signed-in user may run only while holding its permission.
    /// </summary>
    public interface ICommandStartEnabler
    {
        IPermission Permission { get; set; }
    }
}
