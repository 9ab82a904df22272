namespace EvriTra.Repository.Repositories
{
    /// <summary>
    /// How a repository (or a view over it) may use its store. Read and ReadOnly forbid writing;
    /// the others allow it. Info, InfoAndEdit, Library and Local name the uses the library
    /// information views ask for.
    /// </summary>
    public enum AccessType
    {
        ReadWrite,
        ReadAndWrite,
        Read,
        ReadOnly,
        Info,
        InfoAndEdit,
        Library,
        Local
    }
}
