// Stand-in for Sage 200's Sage.Accounting.SalesLedger namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.SalesLedger
{
    public partial class CustomerAccount : Sage.ObjectStore.MetaDataObject
    {
        /// <summary>
        /// The library's classes have fixed constructor overloads, but this stub takes any
        /// arguments and passes them to its base class unchecked. Every constructor in this file
        /// works the same way, so the wrong arguments compile here and would not compile against
        /// the library.
        /// </summary>
        public CustomerAccount(params object[] args) : base(args) { }
        /// <summary>
        /// Properties typed dynamic here have concrete types in the library. A wrong member name or
        /// value type on them fails only at run time against this stub, where the library would
        /// reject it at compile time.
        /// </summary>
        public dynamic Currency { get => GetValue("Currency"); set => SetValue("Currency", value); }
    }

    public partial class CustomerAddress : Sage.ObjectStore.MetaDataObject
    {
        public CustomerAddress(params object[] args) : base(args) { }
        public dynamic AddressLine1 { get => GetValue("AddressLine1"); set => SetValue("AddressLine1", value); }
        public dynamic AddressLine2 { get => GetValue("AddressLine2"); set => SetValue("AddressLine2", value); }
        public dynamic AddressLine3 { get => GetValue("AddressLine3"); set => SetValue("AddressLine3", value); }
        public dynamic AddressLine4 { get => GetValue("AddressLine4"); set => SetValue("AddressLine4", value); }
        public dynamic City { get => GetValue("City"); set => SetValue("City", value); }
        public dynamic County { get => GetValue("County"); set => SetValue("County", value); }
        public dynamic PostCode { get => GetValue("PostCode"); set => SetValue("PostCode", value); }
        public dynamic Country { get => GetValue("Country"); set => SetValue("Country", value); }
        public dynamic ContactName { get => GetValue("ContactName"); set => SetValue("ContactName", value); }
    }

    public partial class CustomerCreditInfo : Sage.ObjectStore.MetaDataObject
    {
        public CustomerCreditInfo(params object[] args) : base(args) { }
    }

    public partial class CustomerCreditTerms : Sage.ObjectStore.MetaDataObject
    {
        public CustomerCreditTerms(params object[] args) : base(args) { }
        /// <summary>
        /// Methods in this stub have no typed signature. They pass their name and arguments to
        /// Invoke, so a wrong argument count or type compiles here, unlike with the library's typed
        /// methods.
        /// </summary>
        public dynamic SetTraderCreditMemoNote(params object[] args) => Invoke("SetTraderCreditMemoNote", args);
    }

    public partial class CustomerDocumentTerms : Sage.ObjectStore.MetaDataObject
    {
        public CustomerDocumentTerms(params object[] args) : base(args) { }
    }

    public partial class CustomerStatementSettings : Sage.ObjectStore.MetaDataObject
    {
        public CustomerStatementSettings(params object[] args) : base(args) { }
    }

    public partial class Customer : Sage.ObjectStore.MetaDataObject, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public Customer(params object[] args) : base(args) { }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
        public string Name { get => (string)GetValue("Name"); set => SetValue("Name", value); }
        public Sage.Accounting.SalesLedger.CustomerAddress MainAddress { get => (Sage.Accounting.SalesLedger.CustomerAddress)GetValue("MainAddress", typeof(Sage.Accounting.SalesLedger.CustomerAddress)); set => SetValue("MainAddress", value); }
        public Sage.Accounting.SalesLedger.CustomerAccount CustomerAccount { get => (Sage.Accounting.SalesLedger.CustomerAccount)GetValue("CustomerAccount", typeof(Sage.Accounting.SalesLedger.CustomerAccount)); set => SetValue("CustomerAccount", value); }
        public Sage.Accounting.SalesLedger.CustomerCreditTerms CreditInfo { get => (Sage.Accounting.SalesLedger.CustomerCreditTerms)GetValue("CreditInfo", typeof(Sage.Accounting.SalesLedger.CustomerCreditTerms)); set => SetValue("CreditInfo", value); }
        public Sage.Accounting.SalesLedger.CustomerCreditInfo CustomerCreditInfo { get => (Sage.Accounting.SalesLedger.CustomerCreditInfo)GetValue("CustomerCreditInfo", typeof(Sage.Accounting.SalesLedger.CustomerCreditInfo)); set => SetValue("CustomerCreditInfo", value); }
        public dynamic FinanceCharge { get => GetValue("FinanceCharge"); set => SetValue("FinanceCharge", value); }
        public Sage.Accounting.SalesLedger.CustomerStatementSettings CustomerStatementSettings { get => (Sage.Accounting.SalesLedger.CustomerStatementSettings)GetValue("CustomerStatementSettings", typeof(Sage.Accounting.SalesLedger.CustomerStatementSettings)); set => SetValue("CustomerStatementSettings", value); }
        public Sage.Accounting.SalesLedger.CustomerDocumentTerms CustomerDocumentTerms { get => (Sage.Accounting.SalesLedger.CustomerDocumentTerms)GetValue("CustomerDocumentTerms", typeof(Sage.Accounting.SalesLedger.CustomerDocumentTerms)); set => SetValue("CustomerDocumentTerms", value); }
        public dynamic OfficeType { get => GetValue("OfficeType"); set => SetValue("OfficeType", value); }
        public string Reference { get => (string)GetValue("Reference"); set => SetValue("Reference", value); }
        public Sage.Accounting.PriceBook.CustomerContact DefaultContact { get => (Sage.Accounting.PriceBook.CustomerContact)GetValue("DefaultContact", typeof(Sage.Accounting.PriceBook.CustomerContact)); set => SetValue("DefaultContact", value); }
        public dynamic DocumentTypes { get => GetValue("DocumentTypes"); set => SetValue("DocumentTypes", value); }
        public dynamic DefaultTaxCode { get => GetValue("DefaultTaxCode"); set => SetValue("DefaultTaxCode", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class CustomersFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public CustomersFactory(params object[] args) : base(args) { }
        public static CustomersFactory Factory { get; } = new CustomersFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class Customers : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SalesLedger.Customer>
    {
        public Customers(params object[] args) : base(args) { }
    }

    public partial class SOPPaymentMethod : Sage.ObjectStore.MetaDataObject
    {
        public SOPPaymentMethod(params object[] args) : base(args) { }
    }

    public partial class SalesNotificationInstrument : Sage.Accounting.TradeLedger.TradingInstrument
    {
        public SalesNotificationInstrument(params object[] args) : base(args) { }
        public dynamic SuppressExceedsCreditLimitException { get => GetValue("SuppressExceedsCreditLimitException"); set => SetValue("SuppressExceedsCreditLimitException", value); }
        public dynamic SuppressDiscountLessThanNetValueException { get => GetValue("SuppressDiscountLessThanNetValueException"); set => SetValue("SuppressDiscountLessThanNetValueException", value); }
        public dynamic ValidateReference(params object[] args) => Invoke("ValidateReference", args);
        public dynamic InstrumentNo { get => GetValue("InstrumentNo"); set => SetValue("InstrumentNo", value); }
        public dynamic InstrumentDate { get => GetValue("InstrumentDate"); set => SetValue("InstrumentDate", value); }
        public dynamic TaxAnalysisItems { get => GetValue("TaxAnalysisItems"); set => SetValue("TaxAnalysisItems", value); }
        public dynamic DiscountValue { get => GetValue("DiscountValue"); set => SetValue("DiscountValue", value); }
        public dynamic TaxValue { get => GetValue("TaxValue"); set => SetValue("TaxValue", value); }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
        public dynamic GrossValue { get => GetValue("GrossValue"); set => SetValue("GrossValue", value); }
        public dynamic NominalAnalysisItems { get => GetValue("NominalAnalysisItems"); set => SetValue("NominalAnalysisItems", value); }
        public dynamic NetValue { get => GetValue("NetValue"); set => SetValue("NetValue", value); }
        public dynamic Customer { get => GetValue("Customer"); set => SetValue("Customer", value); }
        public dynamic EntryType { get => GetValue("EntryType"); set => SetValue("EntryType", value); }
    }

    public partial class SalesBankInstrument : Sage.ObjectStore.MetaDataObject
    {
        public SalesBankInstrument(params object[] args) : base(args) { }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
        public dynamic SuppressExceedsCreditLimitException { get => GetValue("SuppressExceedsCreditLimitException"); set => SetValue("SuppressExceedsCreditLimitException", value); }
        public dynamic NoTransactionsWarningProcessed { get => GetValue("NoTransactionsWarningProcessed"); set => SetValue("NoTransactionsWarningProcessed", value); }
        public dynamic ChequeCurrency { get => GetValue("ChequeCurrency"); set => SetValue("ChequeCurrency", value); }
        public dynamic CurrencyCoordinator { get => GetValue("CurrencyCoordinator"); set => SetValue("CurrencyCoordinator", value); }
        public dynamic BankChequeToBaseCurrencyRate { get => GetValue("BankChequeToBaseCurrencyRate"); set => SetValue("BankChequeToBaseCurrencyRate", value); }
        public dynamic TraderChequeValue { get => GetValue("TraderChequeValue"); set => SetValue("TraderChequeValue", value); }
        public dynamic BankChequeValue { get => GetValue("BankChequeValue"); set => SetValue("BankChequeValue", value); }
        public dynamic ChequeToAccountCurrencyRate { get => GetValue("ChequeToAccountCurrencyRate"); set => SetValue("ChequeToAccountCurrencyRate", value); }
        public dynamic NetValue { get => GetValue("NetValue"); set => SetValue("NetValue", value); }
        public dynamic Customer { get => GetValue("Customer"); set => SetValue("Customer", value); }
        public dynamic InstrumentDate { get => GetValue("InstrumentDate"); set => SetValue("InstrumentDate", value); }
        public dynamic GrossValue { get => GetValue("GrossValue"); set => SetValue("GrossValue", value); }
    }

    public partial class SalesBankReceiptInstrument : Sage.ObjectStore.MetaDataObject
    {
        public SalesBankReceiptInstrument(params object[] args) : base(args) { }
    }

    public partial class SalesAllocationAdjustment : Sage.ObjectStore.MetaDataObject
    {
        public SalesAllocationAdjustment(params object[] args) : base(args) { }
        public dynamic Customer { get => GetValue("Customer"); set => SetValue("Customer", value); }
        public dynamic AllocationDate { get => GetValue("AllocationDate"); set => SetValue("AllocationDate", value); }
        public dynamic SalesCreditEntries { get => GetValue("SalesCreditEntries"); set => SetValue("SalesCreditEntries", value); }
        public dynamic ResetCreditAllocationHandler(params object[] args) => Invoke("ResetCreditAllocationHandler", args);
        public dynamic SalesDebitEntries { get => GetValue("SalesDebitEntries"); set => SetValue("SalesDebitEntries", value); }
        public dynamic ResetDebitAllocationHandler(params object[] args) => Invoke("ResetDebitAllocationHandler", args);
        public dynamic Automatic(params object[] args) => Invoke("Automatic", args);
        public dynamic DebitAllocateThisTimeTotal { get => GetValue("DebitAllocateThisTimeTotal"); set => SetValue("DebitAllocateThisTimeTotal", value); }
        public dynamic CreditAllocateThisTimeTotal { get => GetValue("CreditAllocateThisTimeTotal"); set => SetValue("CreditAllocateThisTimeTotal", value); }
        public dynamic GenerateDiscountInstrument(params object[] args) => Invoke("GenerateDiscountInstrument", args);
        public dynamic Allocate(params object[] args) => Invoke("Allocate", args);
        public dynamic DebitEntries { get => GetValue("DebitEntries"); set => SetValue("DebitEntries", value); }
        public dynamic CreditEntries { get => GetValue("CreditEntries"); set => SetValue("CreditEntries", value); }
    }

    public partial class SalesBankBatchItemPaymentInstrument : Sage.Accounting.SalesLedger.SalesBankInstrument
    {
        public SalesBankBatchItemPaymentInstrument(params object[] args) : base(args) { }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
    }

    public partial class SalesBankBatchItemReceiptInstrument : Sage.Accounting.SalesLedger.SalesBankInstrument
    {
        public SalesBankBatchItemReceiptInstrument(params object[] args) : base(args) { }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
    }

    public partial class SalesAllocationAdjustmentFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SalesAllocationAdjustmentFactory(params object[] args) : base(args) { }
        public static SalesAllocationAdjustmentFactory Factory { get; } = new SalesAllocationAdjustmentFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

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

    public partial class SalesLedgerFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SalesLedgerFactory(params object[] args) : base(args) { }
        public static SalesLedgerFactory Factory { get; } = new SalesLedgerFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }
}
