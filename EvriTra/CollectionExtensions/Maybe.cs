using System;

namespace EvriTra.CollectionExtensions
{
    /// <summary>
    /// A value that may be missing; Do runs only when it is there.
    /// </summary>
    public class Maybe<T>
    {
        private readonly T _value;

        private Maybe(T value, bool hasValue)
        {
            _value = value;
            HasValue = hasValue;
        }

        public static Maybe<T> None { get; } = new Maybe<T>(default(T), false);

        /// <summary>
        /// A null value gives None.
        /// </summary>
        public static Maybe<T> Some(T value) => value == null ? None : new Maybe<T>(value, true);

        public bool HasValue { get; }

        public T Value => HasValue ? _value : throw new InvalidOperationException("The value is missing.");

        public void Do(Action<T> action)
        {
            if (HasValue)
                action(_value);
        }
    }
}
