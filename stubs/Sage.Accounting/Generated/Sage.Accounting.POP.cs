// Stand-in for Sage 200's Sage.Accounting.POP namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.POP
{
    public partial interface IPOPReceiptReturnViewBuilder
    {
    }

    public partial class POPDirectDeliveryCustomerReceiptReturnViewBuilder : Sage.ObjectStore.MetaDataObject, Sage.Accounting.POP.IPOPReceiptReturnViewBuilder
    {
        public POPDirectDeliveryCustomerReceiptReturnViewBuilder(params object[] args) : base(args) { }
        public dynamic Customer { get => GetValue("Customer"); set => SetValue("Customer", value); }
    }

    public partial class POPDirectDeliveryReceiptAdjustment : Sage.Accounting.POP.POPReceiptReturnAdjustment
    {
        public POPDirectDeliveryReceiptAdjustment(params object[] args) : base(args) { }
        public dynamic PopulateReceiptReturns(params object[] args) => Invoke("PopulateReceiptReturns", args);
        public dynamic ReceiptReturnItems { get => GetValue("ReceiptReturnItems"); set => SetValue("ReceiptReturnItems", value); }
        public dynamic LockingCoordinator { get => GetValue("LockingCoordinator"); set => SetValue("LockingCoordinator", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic AdjustmentGRNNo { get => GetValue("AdjustmentGRNNo"); set => SetValue("AdjustmentGRNNo", value); }
    }

    public partial class POPDirectDeliverySupplierReceiptReturnViewBuilder : Sage.ObjectStore.MetaDataObject, Sage.Accounting.POP.IPOPReceiptReturnViewBuilder
    {
        public POPDirectDeliverySupplierReceiptReturnViewBuilder(params object[] args) : base(args) { }
        public dynamic Supplier { get => GetValue("Supplier"); set => SetValue("Supplier", value); }
    }

    public partial class POPLedger : Sage.ObjectStore.MetaDataObject
    {
        public POPLedger(params object[] args) : base(args) { }
        /// <summary>
        /// This stub always throws NotSupportedException instead of creating a POPLedger as the
        /// Sage 200 method does, so code that builds the ledger through this call cannot run
        /// against the stub.
        /// </summary>
        public static dynamic CreateNew(params object[] args) => throw new System.NotSupportedException("The Sage 200 stand-in does not provide POPLedger.CreateNew.");
        public dynamic Setting { get => GetValue("Setting"); set => SetValue("Setting", value); }
    }

    public partial class POPLinkedSalesOrderReceiptReturnViewbuilder : Sage.ObjectStore.MetaDataObject, Sage.Accounting.POP.IPOPReceiptReturnViewBuilder
    {
        public POPLinkedSalesOrderReceiptReturnViewbuilder(params object[] args) : base(args) { }
        public dynamic SOPOrder { get => GetValue("SOPOrder"); set => SetValue("SOPOrder", value); }
    }

    public partial class POPOrderReturnLine : Sage.Accounting.PersistentPOPOrderReturnLine
    {
        public POPOrderReturnLine(params object[] args) : base(args) { }
        public dynamic ValidateRequestedDeliveryDates(params object[] args) => Invoke("ValidateRequestedDeliveryDates", args);
        public dynamic RequestedDeliveryDates { get => GetValue("RequestedDeliveryDates"); set => SetValue("RequestedDeliveryDates", value); }
        public dynamic PrintSequenceNumber { get => GetValue("PrintSequenceNumber"); set => SetValue("PrintSequenceNumber", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
    }

    public partial class POPOrderReturnReceiptReturnViewBuilder : Sage.ObjectStore.MetaDataObject, Sage.Accounting.POP.IPOPReceiptReturnViewBuilder
    {
        public POPOrderReturnReceiptReturnViewBuilder(params object[] args) : base(args) { }
        public dynamic OrderReturnFrom { get => GetValue("OrderReturnFrom"); set => SetValue("OrderReturnFrom", value); }
        public dynamic OrderReturnTo { get => GetValue("OrderReturnTo"); set => SetValue("OrderReturnTo", value); }
    }

    public partial class POPOrderReturn : Sage.ObjectStore.MetaDataObject, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public POPOrderReturn(params object[] args) : base(args) { }
        public dynamic Lines { get => GetValue("Lines"); set => SetValue("Lines", value); }
        public dynamic Cancel(params object[] args) => Invoke("Cancel", args);
        public dynamic RequestedDeliveryDate { get => GetValue("RequestedDeliveryDate"); set => SetValue("RequestedDeliveryDate", value); }
        public dynamic Warehouse { get => GetValue("Warehouse"); set => SetValue("Warehouse", value); }
        public dynamic Confirm(params object[] args) => Invoke("Confirm", args);
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic DocumentNo { get => GetValue("DocumentNo"); set => SetValue("DocumentNo", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
        public dynamic POPDocDelAddress { get => GetValue("POPDocDelAddress"); set => SetValue("POPDocDelAddress", value); }
    }

    public partial class POPOrderReturns : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.POP.POPOrderReturn>
    {
        public POPOrderReturns(params object[] args) : base(args) { }
    }

    public partial class POPOrder : Sage.Accounting.POP.POPOrderReturn
    {
        public POPOrder(params object[] args) : base(args) { }
    }

    public partial class POPPrintOrderCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public POPPrintOrderCoordinator(params object[] args) : base(args) { }
        public dynamic ClearCriteria(params object[] args) => Invoke("ClearCriteria", args);
        public dynamic SelectSingleOrderReturn { get => GetValue("SelectSingleOrderReturn"); set => SetValue("SelectSingleOrderReturn", value); }
        public dynamic SingleOrderReturnNo { get => GetValue("SingleOrderReturnNo"); set => SetValue("SingleOrderReturnNo", value); }
        public dynamic ApplyOrdersListFilters(params object[] args) => Invoke("ApplyOrdersListFilters", args);
        public dynamic Populate(params object[] args) => Invoke("Populate", args);
        public dynamic OrderReturnItems { get => GetValue("OrderReturnItems"); set => SetValue("OrderReturnItems", value); }
        public dynamic UpdatePrintStatus(params object[] args) => Invoke("UpdatePrintStatus", args);
        public dynamic PrintOrderReturnItems { get => GetValue("PrintOrderReturnItems"); set => SetValue("PrintOrderReturnItems", value); }
    }

    public partial class POPReceiptReturnAdjustment : Sage.ObjectStore.MetaDataObject
    {
        public POPReceiptReturnAdjustment(params object[] args) : base(args) { }
        public dynamic ReceiptReturnItems { get => GetValue("ReceiptReturnItems"); set => SetValue("ReceiptReturnItems", value); }
        public dynamic OrderReturnDbKey { get => GetValue("OrderReturnDbKey"); set => SetValue("OrderReturnDbKey", value); }
        public dynamic DoConfirmOnReceipt { get => GetValue("DoConfirmOnReceipt"); set => SetValue("DoConfirmOnReceipt", value); }
        public dynamic PopulateReceiptReturns(params object[] args) => Invoke("PopulateReceiptReturns", args);
        public dynamic LockingCoordinator { get => GetValue("LockingCoordinator"); set => SetValue("LockingCoordinator", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic AdjustmentGRNNo { get => GetValue("AdjustmentGRNNo"); set => SetValue("AdjustmentGRNNo", value); }
        public dynamic DiscardChanges(params object[] args) => Invoke("DiscardChanges", args);
    }

    public partial class POPReceiptReturnItem : Sage.ObjectStore.MetaDataObject
    {
        public POPReceiptReturnItem(params object[] args) : base(args) { }
        public dynamic POPOrderReturnID { get => GetValue("POPOrderReturnID"); set => SetValue("POPOrderReturnID", value); }
        public dynamic OrderReturnNo { get => GetValue("OrderReturnNo"); set => SetValue("OrderReturnNo", value); }
        public dynamic DocumentDate { get => GetValue("DocumentDate"); set => SetValue("DocumentDate", value); }
        public dynamic AccountNumber { get => GetValue("AccountNumber"); set => SetValue("AccountNumber", value); }
        public dynamic AccountName { get => GetValue("AccountName"); set => SetValue("AccountName", value); }
        public dynamic DocumentValue { get => GetValue("DocumentValue"); set => SetValue("DocumentValue", value); }
        public dynamic TraceableType { get => GetValue("TraceableType"); set => SetValue("TraceableType", value); }
        public dynamic StockUnitQuantity { get => GetValue("StockUnitQuantity"); set => SetValue("StockUnitQuantity", value); }
        public dynamic StockUnitOutstandingQuantity { get => GetValue("StockUnitOutstandingQuantity"); set => SetValue("StockUnitOutstandingQuantity", value); }
        public dynamic TraceableAdjustment { get => GetValue("TraceableAdjustment"); set => SetValue("TraceableAdjustment", value); }
        public dynamic LineUnitQuantity { get => GetValue("LineUnitQuantity"); set => SetValue("LineUnitQuantity", value); }
        public dynamic POPOrderReturnLineID { get => GetValue("POPOrderReturnLineID"); set => SetValue("POPOrderReturnLineID", value); }
        public dynamic WarehouseName { get => GetValue("WarehouseName"); set => SetValue("WarehouseName", value); }
        public dynamic StockItem { get => GetValue("StockItem"); set => SetValue("StockItem", value); }
    }

    public partial class POPReceiptReturnItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.POP.POPReceiptReturnItem>
    {
        public POPReceiptReturnItems(params object[] args) : base(args) { }
    }

    public partial class POPStockItemReceiptReturnViewBuilder : Sage.ObjectStore.MetaDataObject, Sage.Accounting.POP.IPOPReceiptReturnViewBuilder
    {
        public POPStockItemReceiptReturnViewBuilder(params object[] args) : base(args) { }
        public dynamic StockItem { get => GetValue("StockItem"); set => SetValue("StockItem", value); }
    }

    public partial class SOPOrderReturnLine : Sage.Accounting.SOP.Factories.PersistentSOPOrderReturnLine
    {
        public SOPOrderReturnLine(params object[] args) : base(args) { }
        public dynamic ItemCode { get => GetValue("ItemCode"); set => SetValue("ItemCode", value); }
        public dynamic RemoveLine(params object[] args) => Invoke("RemoveLine", args);
        public dynamic CancelLine(params object[] args) => Invoke("CancelLine", args);
        public dynamic IsDirty { get => GetValue("IsDirty"); set => SetValue("IsDirty", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic LineType { get => GetValue("LineType"); set => SetValue("LineType", value); }
        public dynamic POPOrderReturnLine { get => GetValue("POPOrderReturnLine"); set => SetValue("POPOrderReturnLine", value); }
    }

    public partial class POPInvCredItem : Sage.ObjectStore.MetaDataObject
    {
        public POPInvCredItem(params object[] args) : base(args) { }
        public dynamic POPOrderReturnLineID { get => GetValue("POPOrderReturnLineID"); set => SetValue("POPOrderReturnLineID", value); }
        public dynamic IsSelected { get => GetValue("IsSelected"); set => SetValue("IsSelected", value); }
        public dynamic LineUnitQuantity { get => GetValue("LineUnitQuantity"); set => SetValue("LineUnitQuantity", value); }
        public dynamic GRNLines { get => GetValue("GRNLines"); set => SetValue("GRNLines", value); }
        public dynamic DocumentNo { get => GetValue("DocumentNo"); set => SetValue("DocumentNo", value); }
        public dynamic ItemCode { get => GetValue("ItemCode"); set => SetValue("ItemCode", value); }
    }

    public partial class POPInvCredItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.POP.POPInvCredItem>
    {
        public POPInvCredItems(params object[] args) : base(args) { }
    }

    public partial class POPMatchInvCredCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public POPMatchInvCredCoordinator(params object[] args) : base(args) { }
        public dynamic MatchInvoices { get => GetValue("MatchInvoices"); set => SetValue("MatchInvoices", value); }
        public dynamic PopulateInvCredItems(params object[] args) => Invoke("PopulateInvCredItems", args);
        public dynamic InvCredItems { get => GetValue("InvCredItems"); set => SetValue("InvCredItems", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic InvoiceCreditNo { get => GetValue("InvoiceCreditNo"); set => SetValue("InvoiceCreditNo", value); }
        public dynamic LockingCoordinator { get => GetValue("LockingCoordinator"); set => SetValue("LockingCoordinator", value); }
        public dynamic ConfirmedGoodsValue { get => GetValue("ConfirmedGoodsValue"); set => SetValue("ConfirmedGoodsValue", value); }
        public dynamic ConfirmedTaxValue { get => GetValue("ConfirmedTaxValue"); set => SetValue("ConfirmedTaxValue", value); }
        public dynamic Supplier { get => GetValue("Supplier"); set => SetValue("Supplier", value); }
    }

    public partial class PendingPurchaseInvoiceBatchItem : Sage.ObjectStore.MetaDataObject
    {
        public PendingPurchaseInvoiceBatchItem(params object[] args) : base(args) { }
        public dynamic Instrument { get => GetValue("Instrument"); set => SetValue("Instrument", value); }
    }

    public partial class POPOrderReturnLines : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.POP.POPOrderReturnLine>
    {
        public POPOrderReturnLines(params object[] args) : base(args) { }
    }

    public partial class POPOrderLineCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public POPOrderLineCoordinator(params object[] args) : base(args) { }
        public dynamic Project { get => GetValue("Project"); set => SetValue("Project", value); }
        public dynamic ProjectCostItem { get => GetValue("ProjectCostItem"); set => SetValue("ProjectCostItem", value); }
    }

    public partial class POPMatchInvCredGRNLine : Sage.ObjectStore.MetaDataObject
    {
        public POPMatchInvCredGRNLine(params object[] args) : base(args) { }
        public dynamic GRNNo { get => GetValue("GRNNo"); set => SetValue("GRNNo", value); }
        public dynamic IsSelected { get => GetValue("IsSelected"); set => SetValue("IsSelected", value); }
        public dynamic ReceiptReturnQuantity { get => GetValue("ReceiptReturnQuantity"); set => SetValue("ReceiptReturnQuantity", value); }
        public dynamic LineUnitQuantity { get => GetValue("LineUnitQuantity"); set => SetValue("LineUnitQuantity", value); }
    }

    public partial class PendingPurchaseBatchEntry : Sage.ObjectStore.MetaDataObject
    {
        public PendingPurchaseBatchEntry(params object[] args) : base(args) { }
        public dynamic BatchItems { get => GetValue("BatchItems"); set => SetValue("BatchItems", value); }
        public dynamic ActualPostedAccountEntry { get => GetValue("ActualPostedAccountEntry"); set => SetValue("ActualPostedAccountEntry", value); }
        public dynamic Commit(params object[] args) => Invoke("Commit", args);
    }

    public partial class PendingPurchaseCreditNoteBatchItem : Sage.ObjectStore.MetaDataObject
    {
        public PendingPurchaseCreditNoteBatchItem(params object[] args) : base(args) { }
        public dynamic Instrument { get => GetValue("Instrument"); set => SetValue("Instrument", value); }
    }

    public partial class POPOrderLineCoordinatorFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public POPOrderLineCoordinatorFactory(params object[] args) : base(args) { }
        public static POPOrderLineCoordinatorFactory Factory { get; } = new POPOrderLineCoordinatorFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class POPPrintOrderItem : Sage.ObjectStore.MetaDataObject
    {
        public POPPrintOrderItem(params object[] args) : base(args) { }
        public dynamic IsSelected { get => GetValue("IsSelected"); set => SetValue("IsSelected", value); }
    }

    public partial class POPPrintOrderReturnItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.POP.POPPrintOrderItem>
    {
        public POPPrintOrderReturnItems(params object[] args) : base(args) { }
    }
}
