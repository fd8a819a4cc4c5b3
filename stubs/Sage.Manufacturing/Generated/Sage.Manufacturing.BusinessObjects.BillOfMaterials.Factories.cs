// Stand-in for Sage 200's Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories namespace (assembly Sage.Manufacturing; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories
{
    public partial class BomRecordFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomRecordFactory(params object[] args) : base(args) { }
        public static BomRecordFactory Factory { get; } = new BomRecordFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
        public dynamic FetchLatestActive(params object[] args) => Invoke("FetchLatestActive", args);
    }
}
