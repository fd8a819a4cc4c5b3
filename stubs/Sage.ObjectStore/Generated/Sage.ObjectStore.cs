// Stand-in for Sage 200's Sage.ObjectStore namespace (assembly Sage.ObjectStore; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.ObjectStore
{
    public partial class MetaDataObjectCollection : Sage.ObjectStore.PersistentObjectCollection<Sage.ObjectStore.MetaDataObject>
    {
        public MetaDataObjectCollection(params object[] args) : base(args) { }
    }

    public partial class ValidatedEventArgs
    {
        public dynamic Description { get; set; }
        public dynamic Exception { get; set; }
        public dynamic Severity { get; set; }
        public dynamic SuppressException { get; set; }
    }

    public partial interface IMetaDataObject
    {
        Sage.ObjectStore.Fields Fields { get; }
    }
}
