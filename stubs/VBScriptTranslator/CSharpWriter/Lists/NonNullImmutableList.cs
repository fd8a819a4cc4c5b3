// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// a read-only list that holds no null items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VBScriptTranslator.CSharpWriter.Lists
{
    public sealed class NonNullImmutableList<T> : IEnumerable<T> where T : class
    {
        private readonly T[] _items;

        public NonNullImmutableList(IEnumerable<T> items)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));
            _items = items.ToArray();
            if (_items.Any(item => item == null))
                throw new ArgumentException("Null item in the list", nameof(items));
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)_items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
