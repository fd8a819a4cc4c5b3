// Stand-in for Sage 200's Sage.ObjectStore.MetaDataObject and Sage.Common.DataAccess.BusinessObject (the Sage 200 SDK
// is a host these machines lack): the business objects' validation and warning events.
using System;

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

        /// <summary>The object's extender fields (IMetaDataObject), kept in its bag.</summary>
        public dynamic Fields { get => GetValue("Fields"); set => SetValue("Fields", value); }

        public event ValidatedEventHandler Validated;

        public event Sage.Common.DataAccess.BusinessObject.WarningHandler Warnings;

        public override bool Validate()
        {
            Validated?.Invoke(this, new ValidatedEventArgs());
            return true;
        }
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
