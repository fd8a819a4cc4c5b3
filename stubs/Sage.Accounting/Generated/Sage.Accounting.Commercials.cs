// Stand-in for Sage 200's Sage.Accounting.Commercials namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Commercials
{
    public partial class PriceBookCustomer : Sage.ObjectStore.MetaDataObject
    {
        public PriceBookCustomer(params object[] args) : base(args) { }
        public dynamic CustomerDiscountGroupDbKey { get => GetValue("CustomerDiscountGroupDbKey"); set => SetValue("CustomerDiscountGroupDbKey", value); }
        public dynamic DeleteCustomerDiscountGroup(params object[] args) => Invoke("DeleteCustomerDiscountGroup", args);
        public dynamic CustomerDiscountGroup { get => GetValue("CustomerDiscountGroup"); set => SetValue("CustomerDiscountGroup", value); }
    }

    public partial class PriceBookCustomers : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Commercials.PriceBookCustomer>
    {
        public PriceBookCustomers(params object[] args) : base(args) { }
    }

    public partial class PurchaseOpeningBalanceInstrument : Sage.Accounting.TradeLedger.TradingInstrument
    {
        public PurchaseOpeningBalanceInstrument(params object[] args) : base(args) { }
        public dynamic SuppressExceedsCreditLimitException { get => GetValue("SuppressExceedsCreditLimitException"); set => SetValue("SuppressExceedsCreditLimitException", value); }
        public dynamic SuppressDiscountLessThanNetValueException { get => GetValue("SuppressDiscountLessThanNetValueException"); set => SetValue("SuppressDiscountLessThanNetValueException", value); }
        public dynamic ValidateReference(params object[] args) => Invoke("ValidateReference", args);
        public dynamic InstrumentNo { get => GetValue("InstrumentNo"); set => SetValue("InstrumentNo", value); }
        public dynamic InstrumentDate { get => GetValue("InstrumentDate"); set => SetValue("InstrumentDate", value); }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
        public dynamic GrossValue { get => GetValue("GrossValue"); set => SetValue("GrossValue", value); }
    }
}
