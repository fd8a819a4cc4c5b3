using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.Linq
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// One element for each key that more than one element has, in the order the keys first appear.
        /// </summary>
        public static IEnumerable<T> NonDistinctFlatten<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source.GroupBy(keySelector).Where(group => group.Count() > 1).Select(group => group.First());
        }

        /// <summary>
        /// Each element followed by what childSelector gives for it, recursively (depth first).
        /// </summary>
        public static IEnumerable<T> RecursiveSelect<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> childSelector)
        {
            foreach (T item in source)
            {
                yield return item;
                foreach (T child in childSelector(item).RecursiveSelect(childSelector))
                {
                    yield return child;
                }
            }
        }

        public static string Join(this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }
    }
}
