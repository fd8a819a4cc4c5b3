using System.Collections.Generic;

namespace Pelrobex.Utils.Collections
{
    /// <summary>
    /// A list of items that can also be searched by a key taken from each item.
    /// </summary>
    public interface ICollectionIndex<TKey, TValue> : IList<TValue>
    {
        bool Contains(TKey key);

        TValue this[TKey key] { get; }

        /// <summary>
        /// The keys, in the order of the items.
        /// </summary>
        ICollection<TKey> Keys { get; }

        TValue ElementAt(int elementId);
    }

    /// <summary>
    /// Handed to an item by the keyed collection that holds it; the item calls it before its key changes.
    /// </summary>
    public interface IKeyedCollectionCallback<TKey, TItem>
    {
        void ChangeKey(TItem item, TKey newKey);
    }
}
