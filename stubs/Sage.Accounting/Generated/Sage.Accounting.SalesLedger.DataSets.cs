// Stand-in for Sage 200's Sage.Accounting.SalesLedger.DataSets namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.SalesLedger.DataSets
{
    public partial class SalesAllocationAdjustmentFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SalesAllocationAdjustmentFactory(params object[] args) : base(args) { }
        public static SalesAllocationAdjustmentFactory Factory { get; } = new SalesAllocationAdjustmentFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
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
}
