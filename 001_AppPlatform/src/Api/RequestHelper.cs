/*
 * Converts optional ids into arrays for request fields, turning null or empty input into null.
 * With serializer settings that ignore nulls, such as ModernJsonClient's, such a field is then
 * left out instead of sent as an empty array. The long overloads are extension methods, while the
 * string overloads are called as plain static methods.
 */
using System.Linq;
using System.Collections.Generic;

namespace App.Platform.Api
{
    public static class RequestHelper
    {
        public static long[] NullOrArray(this IEnumerable<long> ids)
        {
            if (ids == null)
            {
                return null;
            }
            var array = ids.ToArray();

            if (array.Length == 0)
            {
                return null;
            }
            else
            {
                return array;
            }
        }
        /// <summary>
        /// A present value becomes a one-element array, so 5 gives [5].
        /// </summary>
        public static long[] NullOrArray(this long? ids)
        {
            if (ids == null)
            {
                return null;
            }

            return new long[] { ids.Value };
        }

        /// <summary>
        /// Empty strings inside the sequence are kept; only a null or empty sequence gives null.
        /// </summary>
        public static string[] NullOrArray(IEnumerable<string> ids)
        {
            if (ids == null)
            {
                return null;
            }
            var array = ids.ToArray();

            if (array.Length == 0)
            {
                return null;
            }
            else
            {
                return array;
            }
        }

        /// <summary>
        /// An empty string counts as absent, just like null.
        /// </summary>
        public static string[] NullOrArray(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            return new string[] { id };
        }
    }
}
