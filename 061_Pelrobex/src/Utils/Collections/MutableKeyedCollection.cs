using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Utils.Collections
{
    /// <summary>
    /// A keyed collection whose items may change their key. On insert the collection puts itself into the
    /// item's property named by callbackProperty (an <see cref="IKeyedCollectionCallback{TKey,TItem}"/>) and
    /// clears it on removal; the item calls <see cref="ChangeKey"/> before its key changes.
    /// </summary>
    public abstract class MutableKeyedCollection<TKey, TItem> : KeyedCollection<TKey, TItem>,
        ICollectionIndex<TKey, TItem>, IKeyedCollectionCallback<TKey, TItem>
    {
        private readonly PropertyInfo _callbackProperty;

        public event EventHandler<MutableKeyChangedEventArgs<TKey>> OnKeyChanged;

        protected MutableKeyedCollection(string callbackProperty)
        {
            _callbackProperty = typeof(TItem).GetProperty(callbackProperty);
        }

        public ICollection<TKey> Keys => Items.Select(GetKeyForItem).ToList();

        public TItem ElementAt(int elementId)
        {
            return this[elementId];
        }

        /// <summary>
        /// Moves the item to newKey; throws ArgumentException when another item holds newKey.
        /// </summary>
        public void ChangeKey(TItem item, TKey newKey)
        {
            TKey oldKey = GetKeyForItem(item);
            ChangeItemKey(item, newKey);
            OnKeyChanged?.Invoke(this, new MutableKeyChangedEventArgs<TKey>(oldKey, newKey));
        }

        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            SetCallback(item, this);
        }

        protected override void SetItem(int index, TItem item)
        {
            SetCallback(this[index], null);
            base.SetItem(index, item);
            SetCallback(item, this);
        }

        protected override void RemoveItem(int index)
        {
            SetCallback(this[index], null);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (TItem item in Items)
            {
                SetCallback(item, null);
            }
            base.ClearItems();
        }

        private void SetCallback(TItem item, IKeyedCollectionCallback<TKey, TItem> callback)
        {
            _callbackProperty?.SetValue(item, callback);
        }
    }

    public class MutableKeyChangedEventArgs<TKey> : EventArgs
    {
        public MutableKeyChangedEventArgs(TKey oldKey, TKey newKey)
        {
            OldKey = oldKey;
            NewKey = newKey;
        }

        public TKey OldKey { get; }

        public TKey NewKey { get; }
    }
}
