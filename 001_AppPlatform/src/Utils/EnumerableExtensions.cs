using System;
using System.Collections.Generic;

namespace App.Platform.Utils
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Like ToDictionary, but items whose key is null are left out and a repeated key keeps
        /// its first item, so the result keeps the source order without throwing.
        /// </summary>
        public static Dictionary<TKey, TValue> ToDictionaryEx<TSource, TKey, TValue>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
        {
            var result = new Dictionary<TKey, TValue>();
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (key != null && !result.ContainsKey(key))
                {
                    result.Add(key, valueSelector(item));
                }
            }

            return result;
        }
    }
}
