namespace EvriTra.CommonControls
{
    /// <summary>
    /// Type with no members: creating it makes sure the common controls are loaded.
    /// </summary>
    public class CommonControlsHack
    {
    }
}
