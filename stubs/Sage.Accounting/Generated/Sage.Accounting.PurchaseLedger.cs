// Stand-in for Sage 200's Sage.Accounting.PurchaseLedger namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.PurchaseLedger
{
    public partial class Supplier : Sage.ObjectStore.MetaDataObject, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        /// <summary>
        /// Every property here is typed dynamic and reads or writes the property bag under its own
        /// name, so the compiler accepts a value of any type. In Sage 200 these properties have
        /// fixed types, for example Name is a string and OnHold a bool.
        /// </summary>
        public Supplier(params object[] args) : base(args) { }
        public dynamic OnHold { get => GetValue("OnHold"); set => SetValue("OnHold", value); }
        public dynamic SupplierAccount { get => GetValue("SupplierAccount"); set => SetValue("SupplierAccount", value); }
        public dynamic DefaultTaxCode { get => GetValue("DefaultTaxCode"); set => SetValue("DefaultTaxCode", value); }
        public dynamic PrimaryBank { get => GetValue("PrimaryBank"); set => SetValue("PrimaryBank", value); }
        public dynamic MainAddress { get => GetValue("MainAddress"); set => SetValue("MainAddress", value); }
        public dynamic ValidateCountryCodes(params object[] args) => Invoke("ValidateCountryCodes", args);
        public dynamic CreditInfo { get => GetValue("CreditInfo"); set => SetValue("CreditInfo", value); }
        public dynamic SupplierCreditInfo { get => GetValue("SupplierCreditInfo"); set => SetValue("SupplierCreditInfo", value); }
        public dynamic Reference { get => GetValue("Reference"); set => SetValue("Reference", value); }
        public dynamic SupplierPaymentGroup { get => GetValue("SupplierPaymentGroup"); set => SetValue("SupplierPaymentGroup", value); }
        public dynamic DefaultContact { get => GetValue("DefaultContact"); set => SetValue("DefaultContact", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class SuppliersFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SuppliersFactory(params object[] args) : base(args) { }
        public static SuppliersFactory Factory { get; } = new SuppliersFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class Suppliers : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PurchaseLedger.Supplier>
    {
        public Suppliers(params object[] args) : base(args) { }
    }

    public partial class PurchaseNotificationInstrument : Sage.Accounting.TradeLedger.TradingInstrument
    {
        public PurchaseNotificationInstrument(params object[] args) : base(args) { }
        public dynamic SuppressExceedsCreditLimitException { get => GetValue("SuppressExceedsCreditLimitException"); set => SetValue("SuppressExceedsCreditLimitException", value); }
        public dynamic SuppressDiscountLessThanNetValueException { get => GetValue("SuppressDiscountLessThanNetValueException"); set => SetValue("SuppressDiscountLessThanNetValueException", value); }
        public dynamic ValidateReference(params object[] args) => Invoke("ValidateReference", args);
        public dynamic InstrumentNo { get => GetValue("InstrumentNo"); set => SetValue("InstrumentNo", value); }
        public dynamic InstrumentDate { get => GetValue("InstrumentDate"); set => SetValue("InstrumentDate", value); }
        public Sage.Accounting.TradeLedger.TaxAnalysisItems TaxAnalysisItems { get => (Sage.Accounting.TradeLedger.TaxAnalysisItems)GetValue("TaxAnalysisItems", typeof(Sage.Accounting.TradeLedger.TaxAnalysisItems)); set => SetValue("TaxAnalysisItems", value); }
        public dynamic DiscountValue { get => GetValue("DiscountValue"); set => SetValue("DiscountValue", value); }
        public dynamic TaxValue { get => GetValue("TaxValue"); set => SetValue("TaxValue", value); }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
        public dynamic GrossValue { get => GetValue("GrossValue"); set => SetValue("GrossValue", value); }
        public dynamic NominalAnalysisItems { get => GetValue("NominalAnalysisItems"); set => SetValue("NominalAnalysisItems", value); }
        public dynamic NetValue { get => GetValue("NetValue"); set => SetValue("NetValue", value); }
        public dynamic Supplier { get => GetValue("Supplier"); set => SetValue("Supplier", value); }
        public dynamic ActualPostedAccountEntry { get => GetValue("ActualPostedAccountEntry"); set => SetValue("ActualPostedAccountEntry", value); }
        public dynamic EntryType { get => GetValue("EntryType"); set => SetValue("EntryType", value); }
    }

    public partial class PostedPurchaseAccountEntriesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PostedPurchaseAccountEntriesFactory(params object[] args) : base(args) { }
        public static PostedPurchaseAccountEntriesFactory Factory { get; } = new PostedPurchaseAccountEntriesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PurchaseBankBatchItemPaymentInstrument : Sage.Accounting.CashBook.PurchaseBankInstrument
    {
        public PurchaseBankBatchItemPaymentInstrument(params object[] args) : base(args) { }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
    }

    public partial class PurchaseModuleFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PurchaseModuleFactory(params object[] args) : base(args) { }
        public static PurchaseModuleFactory Factory { get; } = new PurchaseModuleFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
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

    public partial class PostedPurchaseAccountEntries : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.TradeLedger.PostedTradingAccountEntry>
    {
        public PostedPurchaseAccountEntries(params object[] args) : base(args) { }
    }
}
