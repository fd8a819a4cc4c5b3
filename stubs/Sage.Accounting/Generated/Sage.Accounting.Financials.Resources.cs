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
