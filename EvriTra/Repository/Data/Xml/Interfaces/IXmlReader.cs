namespace EvriTra.Repository.Data.Xml.Interfaces
{
    /// <summary>
    /// Reads an item from an XML store and writes it back. DeserializeItem returns null (default)
    /// when there is nothing to read; SerializeItem returns false when nothing was written.
    /// </summary>
    public interface IXmlReader<T>
    {
        T DeserializeItem();
        bool SerializeItem(T item);
    }
}
