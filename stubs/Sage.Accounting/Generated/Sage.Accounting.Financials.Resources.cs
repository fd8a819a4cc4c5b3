// Stand-in for Sage 200's Sage.Accounting.Financials.Resources namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Financials.Resources
{
    public partial class POPInvCredItemView : Sage.Accounting.POP.POPInvCredItem
    {
        public POPInvCredItemView(params object[] args) : base(args) { }
        public dynamic DocumentNo { get => GetValue("DocumentNo"); set => SetValue("DocumentNo", value); }
        public dynamic ItemCode { get => GetValue("ItemCode"); set => SetValue("ItemCode", value); }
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
    }

    public partial class PendingPurchaseCreditNoteBatchItem : Sage.ObjectStore.MetaDataObject
    {
        public PendingPurchaseCreditNoteBatchItem(params object[] args) : base(args) { }
        public dynamic Instrument { get => GetValue("Instrument"); set => SetValue("Instrument", value); }
    }

    public partial class PersistentPOPSetting : Sage.ObjectStore.MetaDataObject
    {
        public PersistentPOPSetting(params object[] args) : base(args) { }
        public dynamic MatchInvCredToOrdRetOnly { get => GetValue("MatchInvCredToOrdRetOnly"); set => SetValue("MatchInvCredToOrdRetOnly", value); }
    }

    public partial class PurchaseCreditNoteInstrument : Sage.Accounting.PurchaseLedger.PurchaseNotificationInstrument
    {
        public PurchaseCreditNoteInstrument(params object[] args) : base(args) { }
        public dynamic InstrumentNo { get => GetValue("InstrumentNo"); set => SetValue("InstrumentNo", value); }
    }

    public partial class PurchaseInvoiceInstrument : Sage.Accounting.PurchaseLedger.PurchaseNotificationInstrument
    {
        public PurchaseInvoiceInstrument(params object[] args) : base(args) { }
        public dynamic InstrumentNo { get => GetValue("InstrumentNo"); set => SetValue("InstrumentNo", value); }
    }
}
