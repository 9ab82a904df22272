namespace EvriTra.ElementExtentions.StorageClasses.CNC.DataClasses
{
    /// <summary>
    /// The kind of a CNC machining command.
    /// </summary>
    public enum CncCommand
    {
        None,
        Cut,
        Drill,
        Mill
    }
}
