// Stand-in for Sage 200's Sage.Common.Data namespace (assembly Sage.Common; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Common.Data
{
    public partial class DbKey : Sage.ObjectStore.MetaDataObject
    {
        public DbKey(params object[] args) : base(args) { }
        public static dynamic Value { get; set; }
    }

    public partial class LogicalOperator : Sage.ObjectStore.MetaDataObject
    {
        public LogicalOperator(params object[] args) : base(args) { }
        public static dynamic And { get; set; }
    }

    public partial class SOPPrintDespatchCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public SOPPrintDespatchCoordinator(params object[] args) : base(args) { }
        public dynamic ClearCriteria(params object[] args) => Invoke("ClearCriteria", args);
        public dynamic SingleOrderNo { get => GetValue("SingleOrderNo"); set => SetValue("SingleOrderNo", value); }
        public dynamic SingleDespatchNoteNo { get => GetValue("SingleDespatchNoteNo"); set => SetValue("SingleDespatchNoteNo", value); }
        public dynamic IncludeCompletedOrders { get => GetValue("IncludeCompletedOrders"); set => SetValue("IncludeCompletedOrders", value); }
        public dynamic PrintDespatchNotes(params object[] args) => Invoke("PrintDespatchNotes", args);
        public dynamic DespatchNoteItems { get => GetValue("DespatchNoteItems"); set => SetValue("DespatchNoteItems", value); }
    }

    public partial class SOPPrintDespatchNoteView : Sage.ObjectStore.MetaDataObject
    {
        public SOPPrintDespatchNoteView(params object[] args) : base(args) { }
        public dynamic SOPOrderReturnID { get => GetValue("SOPOrderReturnID"); set => SetValue("SOPOrderReturnID", value); }
    }

}
