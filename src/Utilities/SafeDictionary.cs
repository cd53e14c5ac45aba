using System.Collections.Generic;

namespace MightyBox.Utilities
{
    /// <summary>
    /// A dictionary whose indexer gives the default value for a missing key instead of throwing.
    /// </summary>
    public class SafeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SafeDictionary() {}

        public SafeDictionary(IDictionary<TKey, TValue> dict) : base(dict) {}

        public new TValue this[TKey key]
        {
            get
            {
                TValue value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }

        /// <summary>
        /// The value under key when it is a T, else defaultValue.
        /// </summary>
        public T get<T>(TKey key, T defaultValue)
        {
            TValue value;
            if (TryGetValue(key, out value) && value is T)
                return (T)(object)value;
            return defaultValue;
        }
    }
}
