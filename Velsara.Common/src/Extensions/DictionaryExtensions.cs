using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Velsara.Common.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Gets value from given dictionary by specified key
        /// or returns default value of given Type,
        /// if such given key is not present in the dictionary.
        /// </summary>
        /// <returns>Value for given key in the dictionary or default value, if dictionary doesn't contains given key</returns>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (!dictionary.TryGetValue(key, out TValue value))
            {
                return default(TValue);
            }

            return value;
        }

        /// <summary>
        /// Same as the IDictionary form; a Dictionary matches this one before the framework's
        /// IReadOnlyDictionary form, so calls on a Dictionary are not ambiguous.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
            => ((IDictionary<TKey, TValue>)dictionary).GetValueOrDefault(key);

        //http://stackoverflow.com/questions/3961027/dictionary-getvalueordefaulttkey-tvalue-in-net-2-0       
        public static object GetValueOrDefault(this IDictionary dictionary, object key)
        {
            // A missing key and a stored null both give null.
            return dictionary.Contains(key) ? dictionary[key] : null;
        }

        /// <summary>
        /// A missing key gives null rather than default, so a stored 0 can be told apart from an
        /// absent key.
        /// </summary>
        public static TValue? GetValueOrNull<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
          where TValue : struct
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : (TValue?)null;
        }

    }
}
