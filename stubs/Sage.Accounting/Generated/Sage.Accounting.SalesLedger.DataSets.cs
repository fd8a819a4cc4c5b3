// Stand-in for Sage 200's Sage.Accounting.SalesLedger.DataSets namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.SalesLedger.DataSets
{
    public partial class SalesAllocationAdjustmentFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SalesAllocationAdjustmentFactory(params object[] args) : base(args) { }
        public static SalesAllocationAdjustmentFactory Factory { get; } = new SalesAllocationAdjustmentFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

}
