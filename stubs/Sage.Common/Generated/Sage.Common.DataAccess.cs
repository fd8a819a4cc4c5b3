// Stand-in for Sage 200's Sage.Common.DataAccess namespace (assembly Sage.Common; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Common.DataAccess
{
    // the connectors name this namespace in a using and call none of its types
    internal static class NamespaceMarker { }

    public partial interface IProgressManager
    {
        dynamic GetProgress { get; set; }
    }

    public partial class PersistableBusinessObject : Sage.ObjectStore.MetaDataObject
    {
        public PersistableBusinessObject(params object[] args) : base(args) { }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
    }

    public partial class ProgressData : Sage.ObjectStore.MetaDataObject
    {
        public ProgressData(params object[] args) : base(args) { }
        public dynamic IsFinished { get => GetValue("IsFinished"); set => SetValue("IsFinished", value); }
    }

    public partial class PersistentSYSProgressData : Sage.Common.DataAccess.ProgressData
    {
        public PersistentSYSProgressData(params object[] args) : base(args) { }
    }
}
