// Stand-in for Sage 200's Sage.ObjectStore.MetaDataObject and Sage.Common.DataAccess.BusinessObject (the Sage 200 SDK
// is a host these machines lack): the business objects' validation and warning events, and their fields as the SDK
// lists them (Sage.ObjectStore.Fields of Sage.ObjectStore.Builder.Field) over the object's stored values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Sage.ObjectStore
{
    public delegate void ValidatedEventHandler(object sender, ValidatedEventArgs e);

    public partial class ValidatedEventArgs : EventArgs
    {
    }

    public abstract class MetaDataObject : PersistentObject, IMetaDataObject
    {
        protected MetaDataObject(params object[] args) : base(args)
        {
        }

        /// <summary>The object's fields (IMetaDataObject): one a stored value, read and written through the object.</summary>
        public Fields Fields => new Fields(this);

        public event ValidatedEventHandler Validated;

        public event Sage.Common.DataAccess.BusinessObject.WarningHandler Warnings;

        public override bool Validate()
        {
            Validated?.Invoke(this, new ValidatedEventArgs());
            return true;
        }
    }
}

namespace Sage.ObjectStore
{
    public class Fields : IEnumerable<Builder.Field>
    {
        private readonly PersistentObject _owner;

        internal Fields(PersistentObject owner)
        {
            _owner = owner;
        }

        private List<Builder.Field> Items => _owner.Values.Keys.Select(name => this[name]).ToList();

        public int Count => _owner.Values.Count;

        public Builder.Field this[int index] => Items[index];

        public Builder.Field this[string name] => new Builder.Field { Name = name, Owner = _owner };

        public IEnumerator<Builder.Field> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Sage.ObjectStore.Builder
{
    public partial class Field
    {
        internal PersistentObject Owner { get; set; }

        /// <summary>An add-in (extender) field is one the object's class does not declare.</summary>
        public bool IsAddInField => Owner.GetType().GetProperty(Name) == null;

        public Type Type => Value?.GetType() ?? typeof(object);

        public object Value { get => Owner[Name]; set => Owner[Name] = value; }
    }
}

namespace Sage.Common.DataAccess
{
    public partial class WarningArgs : EventArgs
    {
        public dynamic ExceptionFailureIndicator { get; set; }
    }

    public abstract partial class BusinessObject : Sage.ObjectStore.MetaDataObject
    {
        public delegate void WarningHandler(object businessObject, WarningArgs args);

        protected BusinessObject(params object[] args) : base(args)
        {
        }
        public dynamic Copy(params object[] args) => Invoke("Copy", args);
    }
}
