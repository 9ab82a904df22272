namespace EvriTra.Common.DTO
{
    /// <summary>
    /// One part of a calculated mark: the parameter whose value (or, for the main calculated part,
    /// the running number) is written, with its prefix, suffix and number format.
    /// </summary>
    public class NumberingPart<T>
    {
        public NumberingPart()
        {
        }

        public NumberingPart(T parameter, bool isMainCalculatedPart = false)
        {
            Parameter = parameter;
            IsMainCalculatedPart = isMainCalculatedPart;
        }

        public T Parameter { get; set; }

        /// <summary>
        /// The part that takes the number calculated by the sorting (not a parameter's value).
        /// </summary>
        public bool IsMainCalculatedPart { get; set; }

        public string Prefix { get; set; } = "";

        public string Suffix { get; set; } = "";

        /// <summary>
        /// Number of digits an integer value is padded to with leading zeros (0: no padding).
        /// </summary>
        public int Spaces { get; set; }

        /// <summary>
        /// The value the first number is written as.
        /// </summary>
        public int StartNr { get; set; } = 1;

        /// <summary>
        /// Integer values are written as letters (1 = A, 27 = AA).
        /// </summary>
        public bool Letters { get; set; }

        /// <summary>
        /// Values with units are written with the unit symbol.
        /// </summary>
        public bool AppendUnits { get; set; }
    }
}
