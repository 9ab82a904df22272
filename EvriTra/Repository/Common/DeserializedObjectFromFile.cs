namespace EvriTra.Repository.Common
{
    /// <summary>
    /// An item read from a file, with the file it came from.
    /// </summary>
    public class DeserializedObjectFromFile<T>
    {
        public DeserializedObjectFromFile(T item, string filePath)
        {
            Item = item;
            FilePath = filePath;
        }

        public T Item { get; set; }
        public string FilePath { get; set; }
    }
}
