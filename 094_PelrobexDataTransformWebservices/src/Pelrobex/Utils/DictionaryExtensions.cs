using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Adds a set of entries to a dictionary, with a rule for keys it already holds.
    /// </summary>
    public static class DictionaryExtensions
    {
        public enum DuplicateItemHandling
        {
            /// <summary>The entry already held stays; the new one is skipped.</summary>
            Ignore,
            /// <summary>As Ignore, and the skipped key is written as a trace warning.</summary>
            IgnoreWithNotification,
            /// <summary>A repeated key stops the add with an ArgumentException.</summary>
            Stop
        }

        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> target,
            IEnumerable<KeyValuePair<TKey, TValue>> items, DuplicateItemHandling duplicateItemHandling)
        {
            foreach (var item in items)
            {
                if (!target.ContainsKey(item.Key))
                {
                    target.Add(item.Key, item.Value);
                    continue;
                }

                switch (duplicateItemHandling)
                {
                    case DuplicateItemHandling.IgnoreWithNotification:
                        Trace.TraceWarning("Duplicate key '{0}' ignored.", item.Key);
                        break;
                    case DuplicateItemHandling.Stop:
                        throw new ArgumentException($"An item with the same key '{item.Key}' has already been added.", nameof(items));
                }
            }
        }
    }
}
