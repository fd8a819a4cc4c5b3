// Stand-in for Sage 200's Sage.Accounting.SOP.Factories namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.SOP.Factories
{
    public partial class CashAcctInvoiceAddress : Sage.ObjectStore.MetaDataObject
    {
        public CashAcctInvoiceAddress(params object[] args) : base(args) { }
    }

    public enum CustomerAccountTypeEnum
    {
        Cash,
        Standard,
    }

    public partial class PersistentSOPOrderReturnLine : Sage.ObjectStore.MetaDataObject
    {
        public PersistentSOPOrderReturnLine(params object[] args) : base(args) { }
        public dynamic SOPOrderReturnLine { get => GetValue("SOPOrderReturnLine"); set => SetValue("SOPOrderReturnLine", value); }
    }

    public partial class SOPAdditionalChargeLine : Sage.Accounting.SOP.Factories.SOPOrderReturnLine, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public SOPAdditionalChargeLine(params object[] args) : base(args) { }
        public dynamic SOPOrderReturn { get => GetValue("SOPOrderReturn"); set => SetValue("SOPOrderReturn", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class SOPAdditionalCharge : Sage.ObjectStore.MetaDataObject
    {
        public SOPAdditionalCharge(params object[] args) : base(args) { }
    }

    public partial class SOPAdditionalCharges : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.Factories.SOPAdditionalCharge>
    {
        public SOPAdditionalCharges(params object[] args) : base(args) { }
    }

    public partial class SOPBackToBackCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public SOPBackToBackCoordinator(params object[] args) : base(args) { }
        public dynamic SOPOrdersForGeneration { get => GetValue("SOPOrdersForGeneration"); set => SetValue("SOPOrdersForGeneration", value); }
        public dynamic CreateOrderLocks(params object[] args) => Invoke("CreateOrderLocks", args);
        public dynamic LockingCoordinator { get => GetValue("LockingCoordinator"); set => SetValue("LockingCoordinator", value); }
        public dynamic GenerateOrders(params object[] args) => Invoke("GenerateOrders", args);
    }

    public partial class SOPCardProcessingAdaptorFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SOPCardProcessingAdaptorFactory(params object[] args) : base(args) { }
        public static SOPCardProcessingAdaptorFactory Factory { get; } = new SOPCardProcessingAdaptorFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class SOPCardProcessingAdaptor : Sage.ObjectStore.MetaDataObject
    {
        public SOPCardProcessingAdaptor(params object[] args) : base(args) { }
        public dynamic CreatePayment(params object[] args) => Invoke("CreatePayment", args);
    }

    public partial class SOPCommentLine : Sage.Accounting.SOP.Factories.SOPOrderReturnLine, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public SOPCommentLine(params object[] args) : base(args) { }
        public dynamic SOPOrderReturn { get => GetValue("SOPOrderReturn"); set => SetValue("SOPOrderReturn", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class SOPDocDelAddress : Sage.ObjectStore.MetaDataObject
    {
        public SOPDocDelAddress(params object[] args) : base(args) { }
    }

    public enum SOPDocumentTypeEnum
    {
        Order,
        Return,
        Quote,
        Proforma,
        CreditReturn,
    }

    public partial class SOPFreeTextLine : Sage.Accounting.SOP.Factories.SOPOrderReturnLine, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public SOPFreeTextLine(params object[] args) : base(args) { }
        public dynamic SOPOrderReturn { get => GetValue("SOPOrderReturn"); set => SetValue("SOPOrderReturn", value); }
        public dynamic ValidateNominalCode(params object[] args) => Invoke("ValidateNominalCode", args);
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class SOPLedger : Sage.ObjectStore.MetaDataObject
    {
        public SOPLedger(params object[] args) : base(args) { }
        /// <summary>
        /// Every call throws NotSupportedException, whatever arguments it gets, so any code path
        /// that creates an SOPLedger through this method fails under the stub instead of getting a
        /// ledger object back as it would from Sage 200.
        /// </summary>
        public static dynamic CreateNew(params object[] args) => throw new System.NotSupportedException("The Sage 200 stand-in does not provide SOPLedger.CreateNew.");
        public dynamic Setting { get => GetValue("Setting"); set => SetValue("Setting", value); }
    }

    public enum SOPOrderEntryTypeEnum
    {
        Standard,
    }

    public enum SOPOrderFulfilmentMethodEnum
    {
        Backorder,
        DropShipping,
    }

    public enum SOPOrderPaymentTypeEnum
    {
        Immediate,
        OnlineCardPayment,
    }

    public partial class SOPOrderReturnLine : Sage.Accounting.SOP.Factories.PersistentSOPOrderReturnLine
    {
        public SOPOrderReturnLine(params object[] args) : base(args) { }
        public dynamic POPOrderReturnLine { get => GetValue("POPOrderReturnLine"); set => SetValue("POPOrderReturnLine", value); }
        public dynamic ItemCode { get => GetValue("ItemCode"); set => SetValue("ItemCode", value); }
        public dynamic RemoveLine(params object[] args) => Invoke("RemoveLine", args);
        public dynamic CancelLine(params object[] args) => Invoke("CancelLine", args);
        public dynamic IsDirty { get => GetValue("IsDirty"); set => SetValue("IsDirty", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic LineType { get => GetValue("LineType"); set => SetValue("LineType", value); }
    }

    public partial class SOPProforma : Sage.Accounting.SOP.SOPOrderReturn
    {
        public SOPProforma(params object[] args) : base(args) { }
        public dynamic Post(params object[] args) => Invoke("Post", args);
    }

    public partial class SOPQuote : Sage.Accounting.SOP.SOPOrderReturn
    {
        public SOPQuote(params object[] args) : base(args) { }
        public dynamic Post(params object[] args) => Invoke("Post", args);
    }

    public partial class SOPReturn : Sage.Accounting.SOP.SOPOrderReturn
    {
        public SOPReturn(params object[] args) : base(args) { }
        public dynamic Post(params object[] args) => Invoke("Post", args);
    }

    public partial class SOPStandardItemLine : Sage.Accounting.SOP.Factories.SOPOrderReturnLine, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public SOPStandardItemLine(params object[] args) : base(args) { }
        public dynamic SellingUnit { get => GetValue("SellingUnit"); set => SetValue("SellingUnit", value); }
        public dynamic PricingUnit { get => GetValue("PricingUnit"); set => SetValue("PricingUnit", value); }
        public dynamic FulfilmentMethod { get => GetValue("FulfilmentMethod"); set => SetValue("FulfilmentMethod", value); }
        public dynamic TraceableType { get => GetValue("TraceableType"); set => SetValue("TraceableType", value); }
        public dynamic ToAllocateQuantity { get => GetValue("ToAllocateQuantity"); set => SetValue("ToAllocateQuantity", value); }
        public dynamic ValidateAnalysisCodes(params object[] args) => Invoke("ValidateAnalysisCodes", args);
        public dynamic Confirm(params object[] args) => Invoke("Confirm", args);
        public dynamic DiscardChanges(params object[] args) => Invoke("DiscardChanges", args);
        public dynamic TraceableAllocationAdjustment { get => GetValue("TraceableAllocationAdjustment"); set => SetValue("TraceableAllocationAdjustment", value); }
        public dynamic SOPOrderReturn { get => GetValue("SOPOrderReturn"); set => SetValue("SOPOrderReturn", value); }
        public dynamic Fields { get => GetValue("Fields"); set => SetValue("Fields", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class SOPUserDefaultWarehouse : Sage.ObjectStore.MetaDataObject
    {
        public SOPUserDefaultWarehouse(params object[] args) : base(args) { }
        public dynamic OrderType { get => GetValue("OrderType"); set => SetValue("OrderType", value); }
        public dynamic Warehouse { get => GetValue("Warehouse"); set => SetValue("Warehouse", value); }
    }

    public partial class SOPUserPermission : Sage.ObjectStore.MetaDataObject
    {
        public SOPUserPermission(params object[] args) : base(args) { }
        public dynamic OverridePricesDiscounts { get => GetValue("OverridePricesDiscounts"); set => SetValue("OverridePricesDiscounts", value); }
        public dynamic OverrideFulfilmentMethod { get => GetValue("OverrideFulfilmentMethod"); set => SetValue("OverrideFulfilmentMethod", value); }
        public dynamic OverrideConfirmationMethod { get => GetValue("OverrideConfirmationMethod"); set => SetValue("OverrideConfirmationMethod", value); }
        public dynamic DefaultWarehouses { get => GetValue("DefaultWarehouses"); set => SetValue("DefaultWarehouses", value); }
    }

    public partial class SOPUserPermissions : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.Factories.SOPUserPermission>
    {
        public SOPUserPermissions(params object[] args) : base(args) { }
        public dynamic FetchByNumber(params object[] args) => Invoke("FetchByNumber", args);
    }

    public enum StockItemTypeEnum
    {
        WIPItem,
        FGItem,
    }

    public partial class TraceableSOPAllocationAdjustment : Sage.ObjectStore.MetaDataObject
    {
        public TraceableSOPAllocationAdjustment(params object[] args) : base(args) { }
        public dynamic AdjustmentItems { get => GetValue("AdjustmentItems"); set => SetValue("AdjustmentItems", value); }
        public dynamic Confirm(params object[] args) => Invoke("Confirm", args);
        public dynamic Refresh(params object[] args) => Invoke("Refresh", args);
    }
}
