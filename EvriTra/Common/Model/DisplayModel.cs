namespace EvriTra.Common.Model
{
    /// <summary>
    /// An item as a list shows it: its id, the name shown and the item itself.
    /// </summary>
    public class DisplayModel<T>
    {
        public DisplayModel(string id, string name, T value)
        {
            Id = id;
            Name = name;
            Value = value;
        }

        public string Id { get; }

        public string Name { get; }

        public T Value { get; }

        public override string ToString() => Name;
    }
}
