// Stand-in for Sage 200's Sage.ObjectStore namespace (assembly Sage.ObjectStore; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.ObjectStore
{
    public partial class MetaDataObjectCollection : Sage.ObjectStore.PersistentObjectCollection<Sage.ObjectStore.MetaDataObject>
    {
        public MetaDataObjectCollection(params object[] args) : base(args) { }
    }

    public partial class MetaDataObject : Sage.ObjectStore.PersistentObject
    {
        public MetaDataObject(params object[] args) : base(args) { }
    }

    public partial class PersistentObjectTransaction : Sage.ObjectStore.PersistentObject
    {
        public PersistentObjectTransaction(params object[] args) : base(args) { }
        public dynamic Commit(params object[] args) => Invoke("Commit", args);
    }

    public partial class Sort : Sage.ObjectStore.PersistentObject
    {
        public Sort(params object[] args) : base(args) { }
    }
}
