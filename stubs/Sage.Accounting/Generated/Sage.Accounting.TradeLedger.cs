// Stand-in for Sage 200's Sage.Accounting.TradeLedger namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.TradeLedger
{
    public partial class NominalAnalysisItem : Sage.ObjectStore.MetaDataObject
    {
        public NominalAnalysisItem(params object[] args) : base(args) { }
        public dynamic Amount { get => GetValue("Amount"); set => SetValue("Amount", value); }
    }

    public partial class SalesModuleFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SalesModuleFactory(params object[] args) : base(args) { }
        public static SalesModuleFactory Factory { get; } = new SalesModuleFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class TaxAnalysisItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.TradeLedger.TaxAnalysisItem>
    {
        public TaxAnalysisItems(params object[] args) : base(args) { }
    }

    public partial class TaxAnalysisItem : Sage.ObjectStore.MetaDataObject
    {
        public TaxAnalysisItem(params object[] args) : base(args) { }
        public dynamic TaxAmount { get => GetValue("TaxAmount"); set => SetValue("TaxAmount", value); }
        public decimal DiscountAmount { get => (decimal)GetValue("DiscountAmount", typeof(decimal)); set => SetValue("DiscountAmount", value); }
        public dynamic TaxCode { get => GetValue("TaxCode"); set => SetValue("TaxCode", value); }
        public dynamic Goods { get => GetValue("Goods"); set => SetValue("Goods", value); }
    }

    public partial class TradingInstrument : Sage.Accounting.Common.Instrument
    {
        public TradingInstrument(params object[] args) : base(args) { }
        public dynamic CurrencyCoordinator { get => GetValue("CurrencyCoordinator"); set => SetValue("CurrencyCoordinator", value); }
        public dynamic DocumentToBaseCurrencyRate { get => GetValue("DocumentToBaseCurrencyRate"); set => SetValue("DocumentToBaseCurrencyRate", value); }
        public dynamic DiscountValue { get => GetValue("DiscountValue"); set => SetValue("DiscountValue", value); }
        public dynamic GrossValue { get => GetValue("GrossValue"); set => SetValue("GrossValue", value); }
        public dynamic NetValue { get => GetValue("NetValue"); set => SetValue("NetValue", value); }
        public dynamic NominalAnalysisItems { get => GetValue("NominalAnalysisItems"); set => SetValue("NominalAnalysisItems", value); }
        public dynamic SuppressDiscountLessThanNetValueException { get => GetValue("SuppressDiscountLessThanNetValueException"); set => SetValue("SuppressDiscountLessThanNetValueException", value); }
        public dynamic SuppressExceedsCreditLimitException { get => GetValue("SuppressExceedsCreditLimitException"); set => SetValue("SuppressExceedsCreditLimitException", value); }
        public dynamic SuppressInvCredAccountOnHoldException { get => GetValue("SuppressInvCredAccountOnHoldException"); set => SetValue("SuppressInvCredAccountOnHoldException", value); }
        public dynamic TaxAnalysisItems { get => GetValue("TaxAnalysisItems"); set => SetValue("TaxAnalysisItems", value); }
        public dynamic TaxValue { get => GetValue("TaxValue"); set => SetValue("TaxValue", value); }
    }

    public partial class TraderAnalysisHeadings : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.TraderAnalysisHeading>
    {
        public TraderAnalysisHeadings(params object[] args) : base(args) { }
    }

    public partial class TraderAnalysisValues : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.TraderAnalysisValue>
    {
        public TraderAnalysisValues(params object[] args) : base(args) { }
    }

    public partial class PostedTradingAccountEntry : Sage.ObjectStore.MetaDataObject
    {
        public PostedTradingAccountEntry(params object[] args) : base(args) { }
        public dynamic PLPostedSupplierTran { get => GetValue("PLPostedSupplierTran"); set => SetValue("PLPostedSupplierTran", value); }
    }

    public enum TradingAccountEntryTypeEnum
    {
        Invoice,
        TradingAccountEntryTypeInvoice,
    }

    public partial class TradeLedger : Sage.ObjectStore.MetaDataObject
    {
        public TradeLedger(params object[] args) : base(args) { }
        public dynamic GenerateAccountReference { get => GetValue("GenerateAccountReference"); set => SetValue("GenerateAccountReference", value); }
    }
}
