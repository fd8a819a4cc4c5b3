// Stand-in for the Syncfusion ArrayListExt: an ArrayList that calls AddHandlers/ReleaseHandler as items
// come and go, with events that can be suspended while a collection is reloaded.
using System;
using System.Collections;

namespace Syncfusion.Collections
{
    [Serializable]
    public class ArrayListExt : ArrayList
    {
        private int suspendCount;

        /// <summary>Raised after the list changed, unless events are suspended.</summary>
        public event EventHandler Changed;

        public bool EventsSuspended => suspendCount > 0;

        public void SuspendEvents() => suspendCount++;

        public void ResumeEvents(bool raiseChanged)
        {
            if (suspendCount > 0)
                suspendCount--;
            if (raiseChanged)
                OnChanged();
        }

        /// <summary>Called for each item that joins the list.</summary>
        protected virtual void AddHandlers(object item) { }

        /// <summary>Called for each item that leaves the list.</summary>
        protected virtual void ReleaseHandler(object item) { }

        protected virtual void OnChanged()
        {
            if (!EventsSuspended)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        public override int Add(object value)
        {
            int i = base.Add(value);
            AddHandlers(value);
            OnChanged();
            return i;
        }

        public override void AddRange(ICollection c)
        {
            foreach (object o in c)
                Add(o);
        }

        public override void Insert(int index, object value)
        {
            base.Insert(index, value);
            AddHandlers(value);
            OnChanged();
        }

        public override void Remove(object obj)
        {
            int i = IndexOf(obj);
            if (i >= 0)
                RemoveAt(i);
        }

        public override void RemoveAt(int index)
        {
            object item = this[index];
            base.RemoveAt(index);
            ReleaseHandler(item);
            OnChanged();
        }

        public override void Clear()
        {
            foreach (object o in this)
                ReleaseHandler(o);
            base.Clear();
            OnChanged();
        }

        public override object this[int index]
        {
            get => base[index];
            set
            {
                ReleaseHandler(base[index]);
                base[index] = value;
                AddHandlers(value);
                OnChanged();
            }
        }
    }
}
