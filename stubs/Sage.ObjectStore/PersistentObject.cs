// Stand-in for Sage 200's Sage.ObjectStore business-object base (the Sage 200 SDK is a host these machines lack).
// Every business object keeps its fields in a property bag; Update writes the object into its type's store file
// (ObjectStoreFiles), Delete removes it, and a collection's Find reads the stored objects back through its filters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sage.Common.Data;

namespace Sage.Common.Data
{
    public enum FilterOperator
    {
        IsEqualTo,
        IsNotEqualTo,
        IsLessThan,
        IsLessThanOrEqualTo,
        IsGreaterThan,
        IsGreaterThanOrEqualTo,
        IsLike,
        Equal = IsEqualTo,
    }
}

namespace Sage.ObjectStore
{
    public abstract class PersistentObject : IDisposable
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.Ordinal);

        protected PersistentObject(params object[] args)
        {
        }

        /// <summary>The store's key of a saved object (null until it is first updated).</summary>
        public string StoreKey { get; internal set; }

        internal IDictionary<string, object> Values => _values;

        /// <summary>A field of the bag; an unset child business object is made on first read, as the SDK's are.</summary>
        protected object GetValue(string name, Type type = null)
        {
            if (_values.TryGetValue(name, out object value))
            {
                return value;
            }
            if (type != null)
            {
                if (typeof(PersistentObject).IsAssignableFrom(type) || typeof(PersistentObjectCollection).IsAssignableFrom(type))
                {
                    value = Activator.CreateInstance(type, new object[] { new object[0] });
                    _values[name] = value;
                    return value;
                }
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            return null;
        }

        protected void SetValue(string name, object value) => _values[name] = value;

        /// <summary>A field by name, for readers that reflect over no typed property (filters, lookups).</summary>
        public object this[string name]
        {
            get
            {
                var property = GetType().GetProperty(name);
                return property != null && property.GetIndexParameters().Length == 0 ? property.GetValue(this) : GetValue(name);
            }
            set => SetValue(name, value);
        }

        public virtual void Update()
        {
            ObjectStoreFiles.Save(this);
        }

        /// <summary>Update with the SDK's update flags (children are kept inside their owner here).</summary>
        public void Update(object flags) => Update();

        public virtual void Delete()
        {
            ObjectStoreFiles.Delete(this);
        }

        public virtual void Read()
        {
            if (StoreKey != null)
            {
                PersistentObject stored = ObjectStoreFiles.Load(GetType()).FirstOrDefault(o => o.StoreKey == StoreKey);
                if (stored != null)
                {
                    _values.Clear();
                    foreach (var pair in stored._values)
                    {
                        _values[pair.Key] = pair.Value;
                    }
                }
            }
        }

        public virtual bool Validate() => true;

        /// <summary>The members the SDK's objects expose that this stand-in does no work for.</summary>
        protected object Invoke(string member, object[] args)
        {
            throw new NotSupportedException($"The Sage 200 stand-in does not provide {GetType().Name}.{member}.");
        }

        protected static object InvokeStatic(Type type, string member, object[] args)
        {
            throw new NotSupportedException($"The Sage 200 stand-in does not provide {type.Name}.{member}.");
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>A business-object collection: the stored objects of its element type, through its query's filters.</summary>
    public abstract class PersistentObjectCollection : IEnumerable, IDisposable
    {
        private List<PersistentObject> _items = new List<PersistentObject>();
        private Query _query = new Query();

        protected PersistentObjectCollection(params object[] args)
        {
        }

        protected abstract Type ElementType { get; }

        public Query Query
        {
            get => _query;
            set => _query = value;
        }

        public int Count => _items.Count;

        public PersistentObject this[int index] => _items[index];

        public PersistentObject First => _items.FirstOrDefault();

        /// <summary>A stored object by its key field (code, reference or name).</summary>
        public PersistentObject this[string key] => ObjectStoreFiles.Load(ElementType).FirstOrDefault(o =>
            new[] { "Code", "Reference", "Name" }.Any(f => string.Equals(o[f]?.ToString(), key, StringComparison.OrdinalIgnoreCase)));

        public PersistentObject AddNew()
        {
            PersistentObject item = (PersistentObject)Activator.CreateInstance(ElementType, new object[] { new object[0] });
            _items.Add(item);
            return item;
        }

        public void Add(PersistentObject item) => _items.Add(item);

        public void Remove(PersistentObject item) => _items.Remove(item);

        public void Clear() => _items.Clear();

        /// <summary>Fills the collection with the stored objects that pass every filter of the query.</summary>
        public virtual void Find()
        {
            Find(_query);
        }

        public void Find(Query query)
        {
            _items = ObjectStoreFiles.Load(ElementType).Where(o => query.Filters.Matches(o)).ToList();
        }

        public bool IsEmpty => _items.Count == 0;

        /// <summary>The collection a query fills (Query.Owner).</summary>
        public PersistentObjectCollection Owner => this;

        protected object GetValue(string name, Type type = null) => null;

        protected void SetValue(string name, object value)
        {
        }

        protected object Invoke(string member, object[] args)
        {
            throw new NotSupportedException($"The Sage 200 stand-in does not provide {GetType().Name}.{member}.");
        }

        protected static object InvokeStatic(Type type, string member, object[] args)
        {
            throw new NotSupportedException($"The Sage 200 stand-in does not provide {type.Name}.{member}.");
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        public virtual void Dispose()
        {
        }
    }

    public abstract class PersistentObjectCollection<T> : PersistentObjectCollection, IEnumerable<T> where T : PersistentObject
    {
        protected PersistentObjectCollection(params object[] args)
        {
        }

        protected override Type ElementType => typeof(T);

        public new T First => (T)base.First;

        public new T this[int index] => (T)base[index];

        public new T this[string key] => (T)base[key];

        public new T AddNew() => (T)base.AddNew();

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            foreach (object item in (IEnumerable)this)
            {
                yield return (T)item;
            }
        }
    }

    public class Filter
    {
        public Filter(string fieldName, object value) : this(fieldName, FilterOperator.IsEqualTo, value)
        {
        }

        public Filter(System.Type type, string fieldName, FilterOperator filterOperator, object value) : this(fieldName, filterOperator, value)
        {
        }

        public Filter(string fieldName, FilterOperator filterOperator, object value)
        {
            FieldName = fieldName;
            Operator = filterOperator;
            Value = value;
        }

        public string FieldName { get; }

        public FilterOperator Operator { get; }

        public object Value { get; }

        internal bool Matches(PersistentObject item)
        {
            object field = item[FieldName];
            int? order = Compare(field, Value);
            switch (Operator)
            {
                case FilterOperator.IsNotEqualTo: return order != 0;
                case FilterOperator.IsLessThan: return order < 0;
                case FilterOperator.IsLessThanOrEqualTo: return order <= 0;
                case FilterOperator.IsGreaterThan: return order > 0;
                case FilterOperator.IsGreaterThanOrEqualTo: return order >= 0;
                // Only % acts as a wildcard here, and case is ignored; _ and square brackets match
                // literally, where SQL's LIKE treats _ as any one character. For example, the
                // pattern A_1 matches only the text A_1 itself.
                case FilterOperator.IsLike: return field != null && Value != null && System.Text.RegularExpressions.Regex.IsMatch(field.ToString(), "^" + System.Text.RegularExpressions.Regex.Escape(Value.ToString()).Replace("%", ".*") + "$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                default: return order == 0;
            }
        }

        private static int? Compare(object field, object value)
        {
            if (field == null || value == null)
            {
                return field == null && value == null ? 0 : (int?)null;
            }
            if (field is PersistentObject || value is PersistentObject)
            {
                return Equals(Key(field), Key(value)) ? 0 : (int?)null;
            }
            if (field is IConvertible && value is IConvertible && !(field is string) && !(value is string))
            {
                return Convert.ToDecimal(field).CompareTo(Convert.ToDecimal(value));
            }
            return string.Compare(field.ToString(), value.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        private static object Key(object value) => value is PersistentObject o ? (object)o.StoreKey : value;
    }

    public class Filters : List<Filter>
    {
        public object LogicalOperator { get; set; }

        internal bool Matches(PersistentObject item) => this.All(f => f.Matches(item));
    }

    public class Sort
    {
        public Sort(string fieldName, bool descending)
        {
            FieldName = fieldName;
            Descending = descending;
        }

        public string FieldName { get; }

        public bool Descending { get; }
    }

    public class Query
    {
        public Query(params object[] args)
        {
        }

        public Filters Filters { get; } = new Filters();

        /// <summary>
        /// Sorts are stored here but Find never reads them, so a collection fills in the store
        /// file's order; a Sage 200 query returns its rows in the order of its sorts.
        /// </summary>
        public List<Sort> Sorts { get; } = new List<Sort>();

        public string FilterText { get; set; }

        public PersistentObjectCollection Owner { get; set; }

        /// <summary>Fills the owning collection through this query.</summary>
        public void Find() => Owner.Find(this);
    }
}
