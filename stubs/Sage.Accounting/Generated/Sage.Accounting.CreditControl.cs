// Stand-in for Sage 200's Sage.Accounting.CreditControl namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.CreditControl
{
    public partial class SalesOpeningBalanceInstrument : Sage.Accounting.TradeLedger.TradingInstrument
    {
        public SalesOpeningBalanceInstrument(params object[] args) : base(args) { }
        public dynamic SuppressExceedsCreditLimitException { get => GetValue("SuppressExceedsCreditLimitException"); set => SetValue("SuppressExceedsCreditLimitException", value); }
        public dynamic SuppressDiscountLessThanNetValueException { get => GetValue("SuppressDiscountLessThanNetValueException"); set => SetValue("SuppressDiscountLessThanNetValueException", value); }
        public dynamic ValidateReference(params object[] args) => Invoke("ValidateReference", args);
        public dynamic InstrumentNo { get => GetValue("InstrumentNo"); set => SetValue("InstrumentNo", value); }
        public dynamic InstrumentDate { get => GetValue("InstrumentDate"); set => SetValue("InstrumentDate", value); }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
        public dynamic GrossValue { get => GetValue("GrossValue"); set => SetValue("GrossValue", value); }
    }
}
