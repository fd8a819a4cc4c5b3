// Stand-in for the Syncfusion style framework: a style object (StyleInfoBase) keeps the values set on it
// in a store keyed by property descriptors (StyleInfoProperty) that a StaticData table registers per
// store type; a value not set falls back to the base styles its identity names, then to the type's
// default.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace Syncfusion.Styles
{
    public enum SerializeXmlBehavior { Default, Skip }

    public enum StyleModifyType { Override, ApplyNew, Remove, Copy, Changes }

    public class StyleChangedEventArgs : EventArgs
    {
        public StyleChangedEventArgs(StyleInfoProperty sip) { Sip = sip; }

        /// <summary>The property that changed; null after a batch of changes.</summary>
        public StyleInfoProperty Sip { get; }
    }

    public delegate void StyleChangedEventHandler(object sender, StyleChangedEventArgs e);

    /// <summary>Names the static field that holds a store type's StaticData.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StaticDataFieldAttribute : Attribute
    {
        public StaticDataFieldAttribute(string fieldName) { FieldName = fieldName; }
        public string FieldName { get; }
    }

    /// <summary>Describes one property of a style: its name, type and slot in the store.</summary>
    public class StyleInfoProperty
    {
        internal StyleInfoProperty(StaticData owner, Type propertyType, string propertyName, int index, bool isExpandable)
        {
            Owner = owner;
            PropertyType = propertyType;
            PropertyName = propertyName;
            Index = index;
            IsExpandable = isExpandable;
        }

        public StaticData Owner { get; }
        public Type PropertyType { get; }
        public string PropertyName { get; }
        public int Index { get; }
        public bool IsExpandable { get; }
        public SerializeXmlBehavior SerializeXmlBehavior { get; set; }

        /// <summary>The value a style has for this property when neither it nor its base styles set one.</summary>
        public object DefaultValue => PropertyType.IsValueType ? Activator.CreateInstance(PropertyType) : null;

        public override string ToString() => PropertyName;
    }

    /// <summary>The table of properties one store type knows.</summary>
    public class StaticData
    {
        private readonly List<StyleInfoProperty> properties = new List<StyleInfoProperty>();

        public StaticData(Type storeType, Type styleInfoType, bool sortProperties)
        {
            StoreType = storeType;
            StyleInfoType = styleInfoType;
        }

        public Type StoreType { get; }
        public Type StyleInfoType { get; }
        public IList<StyleInfoProperty> Properties => properties;
        public bool IsEmpty => properties.Count == 0;

        public StyleInfoProperty CreateStyleInfoProperty(Type type, string name)
            => CreateStyleInfoProperty(type, name, (short)0, false);

        public StyleInfoProperty CreateStyleInfoProperty(Type type, string name, short size, bool isExpandable)
        {
            var p = new StyleInfoProperty(this, type, name, properties.Count, isExpandable);
            properties.Add(p);
            return p;
        }

        public StyleInfoProperty this[string name] => properties.Find(p => p.PropertyName == name);
    }

    /// <summary>Holds the values set on a style.</summary>
    [Serializable]
    public abstract class StyleInfoStore : ICloneable, ISerializable
    {
        private Dictionary<StyleInfoProperty, object> values = new Dictionary<StyleInfoProperty, object>();

        protected StyleInfoStore() { }

        protected StyleInfoStore(SerializationInfo info, StreamingContext context)
        {
            foreach (SerializationEntry entry in info)
            {
                StyleInfoProperty p = StaticDataStore[entry.Name];
                if (p != null)
                    values[p] = entry.Value;
            }
        }

        protected abstract StaticData StaticDataStore { get; }

        /// <summary>The property of this store's type with the given name, null when none.</summary>
        public StyleInfoProperty FindProperty(string name) => StaticDataStore[name];

        public bool IsEmpty => values.Count == 0;

        public bool IsValueModified(StyleInfoProperty p) => values.ContainsKey(p);

        public object GetValue(StyleInfoProperty p) => values.TryGetValue(p, out object v) ? v : null;

        public void SetValue(StyleInfoProperty p, object value) => values[p] = value;

        public void ResetValue(StyleInfoProperty p) => values.Remove(p);

        public void Clear() => values.Clear();

        public IEnumerable<StyleInfoProperty> ModifiedProperties => values.Keys;

        public void CopyTo(StyleInfoStore target)
        {
            foreach (var kv in values)
                target.values[kv.Key] = kv.Value is ICloneable c && !(kv.Value is string) ? c.Clone() : kv.Value;
        }

        public virtual object Clone()
        {
            var c = (StyleInfoStore)MemberwiseClone();
            c.values = new Dictionary<StyleInfoProperty, object>();
            CopyTo(c);
            return c;
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (var kv in values)
                info.AddValue(kv.Key.PropertyName, kv.Value);
        }
    }

    /// <summary>Ties a style to its owner and names the base styles it inherits from.</summary>
    public abstract class StyleInfoIdentityBase
    {
        /// <summary>Base styles, nearest first; null when the style inherits nothing.</summary>
        public virtual StyleInfoBase[] GetBaseStyles(StyleInfoBase thisStyleInfo) => null;

        /// <summary>Called after a property of the style changed.</summary>
        public virtual void OnStyleChanged(StyleInfoBase style, StyleInfoProperty sip) { }

        /// <summary>Called before a property of the style changes.</summary>
        public virtual void OnStyleChanging(StyleInfoBase style, StyleInfoProperty sip) { }
    }

    /// <summary>A style: values set here, else from the identity's base styles, else the property default.</summary>
    [Serializable]
    public abstract class StyleInfoBase : IDisposable
    {
        private StyleInfoStore store;

        protected StyleInfoBase(StyleInfoStore store) : this(null, store) { }

        protected StyleInfoBase(StyleInfoIdentityBase identity, StyleInfoStore store)
        {
            Identity = identity;
            this.store = store;
        }

        public StyleInfoStore Store => store;

        public StyleInfoIdentityBase Identity { get; set; }

        public bool IsEmpty => store.IsEmpty;

        public bool IsChanged { get; protected set; }

        private int updateCount;
        private bool changedWhileUpdating;

        /// <summary>Raised after a property of the style changed (once per EndUpdate during a batch).</summary>
        public event StyleChangedEventHandler Changed;

        public void BeginUpdate() => updateCount++;

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0 && changedWhileUpdating)
            {
                changedWhileUpdating = false;
                OnChanged(new StyleChangedEventArgs(null));
            }
        }

        protected virtual void OnChanged(StyleChangedEventArgs e)
        {
            if (updateCount > 0)
                changedWhileUpdating = true;
            else
                Changed?.Invoke(this, e);
        }

        public bool HasValue(StyleInfoProperty p) => store.IsValueModified(p);

        public object GetValue(StyleInfoProperty p)
        {
            if (store.IsValueModified(p))
                return store.GetValue(p);
            StyleInfoBase[] bases = Identity?.GetBaseStyles(this);
            if (bases != null)
                foreach (StyleInfoBase b in bases)
                    if (b != null && b != this && b.HasValue(p))
                        return b.GetValue(p);
            return GetDefaultValue(p);
        }

        /// <summary>The value used when neither this style nor a base style sets the property.</summary>
        protected virtual object GetDefaultValue(StyleInfoProperty p) => p.DefaultValue;

        public void SetValue(StyleInfoProperty p, object value)
        {
            Identity?.OnStyleChanging(this, p);
            store.SetValue(p, value);
            IsChanged = true;
            Identity?.OnStyleChanged(this, p);
            OnChanged(new StyleChangedEventArgs(p));
        }

        public void ResetValue(StyleInfoProperty p)
        {
            if (!store.IsValueModified(p))
                return;
            Identity?.OnStyleChanging(this, p);
            store.ResetValue(p);
            IsChanged = true;
            Identity?.OnStyleChanged(this, p);
            OnChanged(new StyleChangedEventArgs(p));
        }

        public virtual void ModifyStyle(StyleInfoBase style, StyleModifyType mt)
        {
            if (style == null)
                return;
            foreach (StyleInfoProperty p in new List<StyleInfoProperty>(style.store.ModifiedProperties))
            {
                if (mt == StyleModifyType.Remove)
                    ResetValue(p);
                else if (mt != StyleModifyType.ApplyNew || !HasValue(p))
                    SetValue(p, style.store.GetValue(p));
            }
        }

        /// <summary>Takes the values of another style; ApplyNew keeps the values already set here.</summary>
        public void InheritStyle(StyleInfoBase style, StyleModifyType mt) => ModifyStyle(style, mt);

        public void CopyFrom(StyleInfoBase style)
        {
            store.Clear();
            ModifyStyle(style, StyleModifyType.Copy);
        }

        public void Reset()
        {
            store.Clear();
            OnChanged(new StyleChangedEventArgs(null));
        }

        public virtual void Dispose() { }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (StyleInfoProperty p in store.ModifiedProperties)
                parts.Add(p.PropertyName + " = " + store.GetValue(p));
            return string.Join(Environment.NewLine, parts);
        }
    }

    /// <summary>Shows a style's set values in a property grid.</summary>
    public class StyleInfoBaseConverter : ExpandableObjectConverter
    {
    }

    public static class ValueConvert
    {
        /// <summary>Converts a value, such as a filter entered as text, to the given type.</summary>
        public static object ChangeType(object value, Type type, IFormatProvider provider)
        {
            if (value == null || value is DBNull)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (value is string s)
            {
                if (s.Length == 0 && target != typeof(string))
                    return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
                if (target.IsEnum)
                    return Enum.Parse(target, s, true);
                TypeConverter tc = TypeDescriptor.GetConverter(target);
                if (tc.CanConvertFrom(typeof(string)))
                    return tc.ConvertFrom(null, provider as CultureInfo ?? CultureInfo.CurrentCulture, s);
            }
            if (target == typeof(string))
                return Convert.ToString(value, provider);
            return Convert.ChangeType(value, target, provider);
        }
    }
}
