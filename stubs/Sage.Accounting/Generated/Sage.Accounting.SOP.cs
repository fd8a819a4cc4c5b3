// Stand-in for Sage 200's Sage.Accounting.SOP namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.SOP
{
    public partial class SOPDespatchReceiptAdjustment : Sage.ObjectStore.MetaDataObject
    {
        /// <summary>
        /// Any argument list compiles here and goes straight to the base class. The real Sage 200
        /// class has only its declared constructors, so a call that builds against this stub may
        /// not build against Sage 200.
        /// </summary>
        public SOPDespatchReceiptAdjustment(params object[] args) : base(args) { }
        public dynamic SingleCustomer { get => GetValue("SingleCustomer"); set => SetValue("SingleCustomer", value); }
        public dynamic PopulateDespatchReceipts(params object[] args) => Invoke("PopulateDespatchReceipts", args);
        public dynamic DespatchReceiptItems { get => GetValue("DespatchReceiptItems"); set => SetValue("DespatchReceiptItems", value); }
        public dynamic LockingCoordinator { get => GetValue("LockingCoordinator"); set => SetValue("LockingCoordinator", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
    }

    public partial class SOPDespatchReceiptItem : Sage.ObjectStore.MetaDataObject
    {
        public SOPDespatchReceiptItem(params object[] args) : base(args) { }
        public dynamic SOPOrderReturnDbKey { get => GetValue("SOPOrderReturnDbKey"); set => SetValue("SOPOrderReturnDbKey", value); }
        public dynamic OrderReturnNo { get => GetValue("OrderReturnNo"); set => SetValue("OrderReturnNo", value); }
        public dynamic DocumentDate { get => GetValue("DocumentDate"); set => SetValue("DocumentDate", value); }
        public dynamic CustomerReference { get => GetValue("CustomerReference"); set => SetValue("CustomerReference", value); }
        public dynamic CustomerName { get => GetValue("CustomerName"); set => SetValue("CustomerName", value); }
        public dynamic DocumentValue { get => GetValue("DocumentValue"); set => SetValue("DocumentValue", value); }
        public dynamic Quantity { get => GetValue("Quantity"); set => SetValue("Quantity", value); }
        public dynamic TraceableType { get => GetValue("TraceableType"); set => SetValue("TraceableType", value); }
        public dynamic TraceableAdjustment { get => GetValue("TraceableAdjustment"); set => SetValue("TraceableAdjustment", value); }
        public dynamic SOPOrderReturnLineDbKey { get => GetValue("SOPOrderReturnLineDbKey"); set => SetValue("SOPOrderReturnLineDbKey", value); }
        public dynamic StockItem { get => GetValue("StockItem"); set => SetValue("StockItem", value); }
        public dynamic DiscardChanges(params object[] args) => Invoke("DiscardChanges", args);
    }

    public partial class SOPDespatchReceiptItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.SOPDespatchReceiptItem>
    {
        public SOPDespatchReceiptItems(params object[] args) : base(args) { }
    }

    public partial class SOPDespatchReceipt : Sage.ObjectStore.MetaDataObject
    {
        public SOPDespatchReceipt(params object[] args) : base(args) { }
        public dynamic DocumentNo { get => GetValue("DocumentNo"); set => SetValue("DocumentNo", value); }
    }

    public partial class SOPDespatchReceipts : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.SOPDespatchReceipt>
    {
        public SOPDespatchReceipts(params object[] args) : base(args) { }
    }

    public partial class SOPOrderReturn : Sage.ObjectStore.MetaDataObject, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public SOPOrderReturn(params object[] args) : base(args) { }
        public dynamic Lines { get => GetValue("Lines"); set => SetValue("Lines", value); }
        public dynamic UseInvoiceAddress { get => GetValue("UseInvoiceAddress"); set => SetValue("UseInvoiceAddress", value); }
        public dynamic SOPDocDelAddress { get => GetValue("SOPDocDelAddress"); set => SetValue("SOPDocDelAddress", value); }
        public dynamic Customer { get => GetValue("Customer"); set => SetValue("Customer", value); }
        public dynamic CustomerType { get => GetValue("CustomerType"); set => SetValue("CustomerType", value); }
        public dynamic CashAcctInvoiceAddress { get => GetValue("CashAcctInvoiceAddress"); set => SetValue("CashAcctInvoiceAddress", value); }
        public dynamic Cancel(params object[] args) => Invoke("Cancel", args);
        public dynamic EntryType { get => GetValue("EntryType"); set => SetValue("EntryType", value); }
        public dynamic Warehouse { get => GetValue("Warehouse"); set => SetValue("Warehouse", value); }
        public dynamic DetermineBestDiscount(params object[] args) => Invoke("DetermineBestDiscount", args);
        public dynamic PaymentWithOrder { get => GetValue("PaymentWithOrder"); set => SetValue("PaymentWithOrder", value); }
        public dynamic DocumentNo { get => GetValue("DocumentNo"); set => SetValue("DocumentNo", value); }
        public dynamic IsNew { get => GetValue("IsNew"); set => SetValue("IsNew", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class SOPOrder : Sage.Accounting.SOP.SOPOrderReturn
    {
        public SOPOrder(params object[] args) : base(args) { }
        public dynamic Lines { get => GetValue("Lines"); set => SetValue("Lines", value); }
        public dynamic PaymentWithOrder { get => GetValue("PaymentWithOrder"); set => SetValue("PaymentWithOrder", value); }
        public dynamic PaymentType { get => GetValue("PaymentType"); set => SetValue("PaymentType", value); }
        public dynamic PaymentValue { get => GetValue("PaymentValue"); set => SetValue("PaymentValue", value); }
        public dynamic PaymentDetails { get => GetValue("PaymentDetails"); set => SetValue("PaymentDetails", value); }
        public dynamic OnlinePrePost(params object[] args) => Invoke("OnlinePrePost", args);
        public dynamic DocumentNo { get => GetValue("DocumentNo"); set => SetValue("DocumentNo", value); }
        public dynamic Confirm(params object[] args) => Invoke("Confirm", args);
        public dynamic Post(params object[] args) => Invoke("Post", args);
    }

    public partial class SOPOrders : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.SOPOrder>
    {
        public SOPOrders(params object[] args) : base(args) { }
    }

    public partial class SOPPrintOrderAckCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public SOPPrintOrderAckCoordinator(params object[] args) : base(args) { }
        public dynamic ClearCriteria(params object[] args) => Invoke("ClearCriteria", args);
        public dynamic SingleOrderNumber { get => GetValue("SingleOrderNumber"); set => SetValue("SingleOrderNumber", value); }
        public dynamic PopulateOrderAcks(params object[] args) => Invoke("PopulateOrderAcks", args);
        public dynamic OrderAckItems { get => GetValue("OrderAckItems"); set => SetValue("OrderAckItems", value); }
        public dynamic UpdatePrintStatus(params object[] args) => Invoke("UpdatePrintStatus", args);
    }

    public partial class SOPOrderReturnLines : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.Factories.SOPOrderReturnLine>
    {
        public SOPOrderReturnLines(params object[] args) : base(args) { }
    }

    public partial class CustDeliveryAddresses : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.CustDeliveryAddress>
    {
        public CustDeliveryAddresses(params object[] args) : base(args) { }
    }

    public partial class SOPPaymentMethods : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SalesLedger.SOPPaymentMethod>
    {
        public SOPPaymentMethods(params object[] args) : base(args) { }
    }

    public partial class CustDeliveryAddress : Sage.ObjectStore.MetaDataObject
    {
        public CustDeliveryAddress(params object[] args) : base(args) { }
    }

    public partial class SOPPrintPickingListCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public SOPPrintPickingListCoordinator(params object[] args) : base(args) { }
        public dynamic ClearCriteria(params object[] args) => Invoke("ClearCriteria", args);
        public dynamic PrintOnlyPrevUnprinted { get => GetValue("PrintOnlyPrevUnprinted"); set => SetValue("PrintOnlyPrevUnprinted", value); }
        public dynamic OrderNumberFrom { get => GetValue("OrderNumberFrom"); set => SetValue("OrderNumberFrom", value); }
        public dynamic OrderNumberTo { get => GetValue("OrderNumberTo"); set => SetValue("OrderNumberTo", value); }
        public dynamic PrintPickingLists(params object[] args) => Invoke("PrintPickingLists", args);
        public dynamic PickingListItems { get => GetValue("PickingListItems"); set => SetValue("PickingListItems", value); }
        public dynamic UpdatePrintStatus(params object[] args) => Invoke("UpdatePrintStatus", args);
    }
}
