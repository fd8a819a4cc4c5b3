// Stand-in for Sage 200's Sage.Accounting.OrderProcessing namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.OrderProcessing
{
    public partial class ActiveLock : Sage.ObjectStore.MetaDataObject
    {
        public ActiveLock(params object[] args) : base(args) { }
    }

    /// <summary>
    /// Members take the values 0, 1, 2 and so on by position, with no aliases, so names that seem
    /// to mean the same kind of line are different values here and compare unequal: for example,
    /// lstItem is 0, EnumLineTypeStandard is 4 and ltStandardItemLine is 20. Numbers or casts taken
    /// from the Sage 200 SDK need not line up with these.
    /// </summary>
    public enum LineTypeEnum
    {
        lstItem,
        lstFreeText,
        lstCharge,
        lstComment,
        EnumLineTypeStandard,
        EnumLineTypeFreeText,
        EnumLineTypeCharge,
        EnumLineTypeComment,
        ItemLine,
        FreeText,
        AdditionalCharge,
        CommentLine,
        AdditionalCharges,
        Comment,
        FreeTextItem,
        Item,
        StandardItem,
        ltAdditionalChargeLine,
        ltCommentLine,
        ltFreeTextLine,
        ltStandardItemLine,
    }

    public partial class POPAdditionalChargeLine : Sage.Accounting.POP.POPOrderReturnLine
    {
        public POPAdditionalChargeLine(params object[] args) : base(args) { }
        public dynamic POPOrderReturn { get => GetValue("POPOrderReturn"); set => SetValue("POPOrderReturn", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic RemoveLine(params object[] args) => Invoke("RemoveLine", args);
    }

    public partial class POPAdditionalCharge : Sage.ObjectStore.MetaDataObject
    {
        public POPAdditionalCharge(params object[] args) : base(args) { }
    }

    public partial class POPAdditionalCharges : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.OrderProcessing.POPAdditionalCharge>
    {
        public POPAdditionalCharges(params object[] args) : base(args) { }
    }

    public partial class POPCommentLine : Sage.Accounting.POP.POPOrderReturnLine
    {
        public POPCommentLine(params object[] args) : base(args) { }
        public dynamic POPOrderReturn { get => GetValue("POPOrderReturn"); set => SetValue("POPOrderReturn", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic RemoveLine(params object[] args) => Invoke("RemoveLine", args);
    }

    public enum POPDeliveryAddressTypeEnum
    {
        podatAdhoc,
        podatCustomerReturns,
        podatSupplierReturns,
        ptCustomer,
        ptOther,
        ptSupplier,
    }

    public partial class POPDocDelAddress : Sage.ObjectStore.MetaDataObject
    {
        public POPDocDelAddress(params object[] args) : base(args) { }
    }

    public enum POPDocumentTypeEnum
    {
        poptPurchaseOrder,
        poptPurchaseReturn,
        ptPurchaseOrder = poptPurchaseOrder,
        ptPurchaseReturn = poptPurchaseReturn,
    }

    public partial class POPFreeTextLine : Sage.Accounting.OrderProcessing.POPTradeLine, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public POPFreeTextLine(params object[] args) : base(args) { }
        public dynamic RemoveLine(params object[] args) => Invoke("RemoveLine", args);
        public dynamic POPOrderReturn { get => GetValue("POPOrderReturn"); set => SetValue("POPOrderReturn", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class POPOrdReturnLineDelAddress : Sage.ObjectStore.MetaDataObject
    {
        public POPOrdReturnLineDelAddress(params object[] args) : base(args) { }
        public dynamic DeliveryAddressType { get => GetValue("DeliveryAddressType"); set => SetValue("DeliveryAddressType", value); }
        public dynamic Source { get => GetValue("Source"); set => SetValue("Source", value); }
        public dynamic PostalName { get => GetValue("PostalName"); set => SetValue("PostalName", value); }
        public dynamic AddressLine1 { get => GetValue("AddressLine1"); set => SetValue("AddressLine1", value); }
        public dynamic AddressLine2 { get => GetValue("AddressLine2"); set => SetValue("AddressLine2", value); }
        public dynamic AddressLine3 { get => GetValue("AddressLine3"); set => SetValue("AddressLine3", value); }
        public dynamic AddressLine4 { get => GetValue("AddressLine4"); set => SetValue("AddressLine4", value); }
        public dynamic City { get => GetValue("City"); set => SetValue("City", value); }
        public dynamic County { get => GetValue("County"); set => SetValue("County", value); }
        public dynamic PostCode { get => GetValue("PostCode"); set => SetValue("PostCode", value); }
        public dynamic Country { get => GetValue("Country"); set => SetValue("Country", value); }
        public dynamic Contact { get => GetValue("Contact"); set => SetValue("Contact", value); }
    }

    public partial class POPOrders : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.POP.POPOrder>
    {
        public POPOrders(params object[] args) : base(args) { }
    }

    public partial class POPReturn : Sage.Accounting.POP.POPOrderReturn, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public POPReturn(params object[] args) : base(args) { }
        public dynamic Warehouse { get => GetValue("Warehouse"); set => SetValue("Warehouse", value); }
        public dynamic POPDocDelAddress { get => GetValue("POPDocDelAddress"); set => SetValue("POPDocDelAddress", value); }
        public dynamic Confirm(params object[] args) => Invoke("Confirm", args);
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic DocumentNo { get => GetValue("DocumentNo"); set => SetValue("DocumentNo", value); }
        public dynamic Cancel(params object[] args) => Invoke("Cancel", args);
        public dynamic Lines { get => GetValue("Lines"); set => SetValue("Lines", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class POPStandardItemLine : Sage.Accounting.OrderProcessing.POPTradeLine, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public POPStandardItemLine(params object[] args) : base(args) { }
        public dynamic DeliveryDirectFromSupplier { get => GetValue("DeliveryDirectFromSupplier"); set => SetValue("DeliveryDirectFromSupplier", value); }
        public dynamic DirectDeliveryAddress { get => GetValue("DirectDeliveryAddress"); set => SetValue("DirectDeliveryAddress", value); }
        public dynamic RemoveLine(params object[] args) => Invoke("RemoveLine", args);
        public dynamic POPOrderReturn { get => GetValue("POPOrderReturn"); set => SetValue("POPOrderReturn", value); }
        public dynamic SupplierPartRef { get => GetValue("SupplierPartRef"); set => SetValue("SupplierPartRef", value); }
        public dynamic BuyingUnit { get => GetValue("BuyingUnit"); set => SetValue("BuyingUnit", value); }
        public dynamic PricingUnit { get => GetValue("PricingUnit"); set => SetValue("PricingUnit", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class POPTradeLine : Sage.Accounting.POP.POPOrderReturnLine
    {
        public POPTradeLine(params object[] args) : base(args) { }
    }

    public partial class RequestedDeliveryDate : Sage.ObjectStore.MetaDataObject
    {
        public RequestedDeliveryDate(params object[] args) : base(args) { }
        public dynamic Quantity { get => GetValue("Quantity"); set => SetValue("Quantity", value); }
    }

    public partial class StockItemUnitView : Sage.ObjectStore.MetaDataObject
    {
        public StockItemUnitView(params object[] args) : base(args) { }
        public dynamic StockItemUnit { get => GetValue("StockItemUnit"); set => SetValue("StockItemUnit", value); }
    }

    public partial class TemporaryDocumentNumberManager : Sage.ObjectStore.MetaDataObject
    {
        public TemporaryDocumentNumberManager(params object[] args) : base(args) { }
        /// <summary>
        /// In this stub every call throws NotSupportedException, whatever the arguments, so no
        /// temporary document number is ever produced; in the Sage 200 SDK this call hands one out.
        /// </summary>
        public static dynamic GetNextTemporaryDocumentNumber(params object[] args) => throw new System.NotSupportedException("The Sage 200 stand-in does not provide TemporaryDocumentNumberManager.GetNextTemporaryDocumentNumber.");
    }

    public enum UnitTypeEnum
    {
        EnumUnitTypeTrading,
        Pricing,
        utPurchase,
    }
}
