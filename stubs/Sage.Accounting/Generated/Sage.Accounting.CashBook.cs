// Stand-in for Sage 200's Sage.Accounting.CashBook namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.CashBook
{
    public partial class BankSettlementNominalChargeFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BankSettlementNominalChargeFactory(params object[] args) : base(args) { }
        public static BankSettlementNominalChargeFactory Factory { get; } = new BankSettlementNominalChargeFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class BankSettlementNominalCharge : Sage.ObjectStore.MetaDataObject
    {
        public BankSettlementNominalCharge(params object[] args) : base(args) { }
    }

    public partial class BankTaxPaymentJournalInstrumentFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BankTaxPaymentJournalInstrumentFactory(params object[] args) : base(args) { }
        public static BankTaxPaymentJournalInstrumentFactory Factory { get; } = new BankTaxPaymentJournalInstrumentFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class BankTaxPaymentJournalInstrument : Sage.ObjectStore.MetaDataObject
    {
        public BankTaxPaymentJournalInstrument(params object[] args) : base(args) { }
        public dynamic BankCurrency { get => GetValue("BankCurrency"); set => SetValue("BankCurrency", value); }
        public dynamic ChequeToAccountCurrencyRate { get => GetValue("ChequeToAccountCurrencyRate"); set => SetValue("ChequeToAccountCurrencyRate", value); }
        public dynamic BankChequeToBaseCurrencyRate { get => GetValue("BankChequeToBaseCurrencyRate"); set => SetValue("BankChequeToBaseCurrencyRate", value); }
        public dynamic CreateNewSettlementJournalInstrumentItem(params object[] args) => Invoke("CreateNewSettlementJournalInstrumentItem", args);
        public dynamic BankCharges { get => GetValue("BankCharges"); set => SetValue("BankCharges", value); }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
    }

    public partial class Bank : Sage.ObjectStore.MetaDataObject
    {
        public Bank(params object[] args) : base(args) { }
    }

    public partial class CashBookModule : Sage.ObjectStore.MetaDataObject
    {
        public CashBookModule(params object[] args) : base(args) { }
        /// <summary>
        /// This stub always throws NotSupportedException, whereas Sage 200 reports whether the Cash
        /// Book module is enabled, so any connector path that checks it fails here.
        /// </summary>
        public static dynamic IsModuleEnabled(params object[] args) => throw new System.NotSupportedException("The Sage 200 stand-in does not provide CashBookModule.IsModuleEnabled.");
    }

    public enum JournalEntryTypeEnum
    {
        ReceiptTax,
        PaymentTax,
        Payment,
        BankReceipt,
        MiscellaneousPayment,
        MiscellaneousReceipt,
    }

    public partial class NominalSettlementJournalInstrumentItem : Sage.ObjectStore.MetaDataObject
    {
        public NominalSettlementJournalInstrumentItem(params object[] args) : base(args) { }
    }

    public partial class PurchaseAllocationAdjustmentFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PurchaseAllocationAdjustmentFactory(params object[] args) : base(args) { }
        public static PurchaseAllocationAdjustmentFactory Factory { get; } = new PurchaseAllocationAdjustmentFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PurchaseAllocationAdjustment : Sage.ObjectStore.MetaDataObject
    {
        public PurchaseAllocationAdjustment(params object[] args) : base(args) { }
        public dynamic Supplier { get => GetValue("Supplier"); set => SetValue("Supplier", value); }
        public dynamic AllocationDate { get => GetValue("AllocationDate"); set => SetValue("AllocationDate", value); }
        public dynamic PurchaseCreditEntries { get => GetValue("PurchaseCreditEntries"); set => SetValue("PurchaseCreditEntries", value); }
        public dynamic ResetCreditAllocationHandler(params object[] args) => Invoke("ResetCreditAllocationHandler", args);
        public dynamic PurchaseDebitEntries { get => GetValue("PurchaseDebitEntries"); set => SetValue("PurchaseDebitEntries", value); }
        public dynamic ResetDebitAllocationHandler(params object[] args) => Invoke("ResetDebitAllocationHandler", args);
        public dynamic Automatic(params object[] args) => Invoke("Automatic", args);
        public dynamic DebitAllocateThisTimeTotal { get => GetValue("DebitAllocateThisTimeTotal"); set => SetValue("DebitAllocateThisTimeTotal", value); }
        public dynamic CreditAllocateThisTimeTotal { get => GetValue("CreditAllocateThisTimeTotal"); set => SetValue("CreditAllocateThisTimeTotal", value); }
        public dynamic GenerateDiscountInstrument(params object[] args) => Invoke("GenerateDiscountInstrument", args);
        public dynamic Allocate(params object[] args) => Invoke("Allocate", args);
        public dynamic DebitEntries { get => GetValue("DebitEntries"); set => SetValue("DebitEntries", value); }
        public dynamic CreditEntries { get => GetValue("CreditEntries"); set => SetValue("CreditEntries", value); }
    }

    public partial class PurchaseBankInstrument : Sage.ObjectStore.MetaDataObject
    {
        public PurchaseBankInstrument(params object[] args) : base(args) { }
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
        public dynamic Supplier { get => GetValue("Supplier"); set => SetValue("Supplier", value); }
        public dynamic InstrumentDate { get => GetValue("InstrumentDate"); set => SetValue("InstrumentDate", value); }
        public dynamic GrossValue { get => GetValue("GrossValue"); set => SetValue("GrossValue", value); }
    }

    public partial class PurchaseBankPaymentBatchItem : Sage.ObjectStore.MetaDataObject
    {
        public PurchaseBankPaymentBatchItem(params object[] args) : base(args) { }
        public dynamic TradeInstrument { get => GetValue("TradeInstrument"); set => SetValue("TradeInstrument", value); }
        public dynamic ItemAllocated { get => GetValue("ItemAllocated"); set => SetValue("ItemAllocated", value); }
    }

    public partial class PurchaseBankPaymentBatch : Sage.Accounting.CashBook.TradeBankBatch
    {
        public PurchaseBankPaymentBatch(params object[] args) : base(args) { }
        public dynamic CreateBatchItem(params object[] args) => Invoke("CreateBatchItem", args);
        public dynamic Items { get => GetValue("Items"); set => SetValue("Items", value); }
        public dynamic Commit(params object[] args) => Invoke("Commit", args);
    }

    public partial class PurchaseBankPaymentInstrument : Sage.ObjectStore.MetaDataObject
    {
        public PurchaseBankPaymentInstrument(params object[] args) : base(args) { }
    }

    public partial class SalesBankPaymentBatchItem : Sage.ObjectStore.MetaDataObject
    {
        public SalesBankPaymentBatchItem(params object[] args) : base(args) { }
        public dynamic Instrument { get => GetValue("Instrument"); set => SetValue("Instrument", value); }
        public dynamic TradeInstrument { get => GetValue("TradeInstrument"); set => SetValue("TradeInstrument", value); }
    }

    public partial class SalesBankPaymentBatch : Sage.Accounting.CashBook.TradeBankBatch
    {
        public SalesBankPaymentBatch(params object[] args) : base(args) { }
        public dynamic CreateBatchItem(params object[] args) => Invoke("CreateBatchItem", args);
        public dynamic Items { get => GetValue("Items"); set => SetValue("Items", value); }
        public dynamic Commit(params object[] args) => Invoke("Commit", args);
    }

    public partial class SalesBankReceiptBatchItem : Sage.ObjectStore.MetaDataObject
    {
        public SalesBankReceiptBatchItem(params object[] args) : base(args) { }
        public dynamic TradeInstrument { get => GetValue("TradeInstrument"); set => SetValue("TradeInstrument", value); }
        public dynamic ItemAllocated { get => GetValue("ItemAllocated"); set => SetValue("ItemAllocated", value); }
    }

    public partial class SalesBankReceiptBatch : Sage.Accounting.CashBook.TradeBankBatch
    {
        public SalesBankReceiptBatch(params object[] args) : base(args) { }
        public dynamic CreateBatchItem(params object[] args) => Invoke("CreateBatchItem", args);
        public dynamic Items { get => GetValue("Items"); set => SetValue("Items", value); }
        public dynamic Commit(params object[] args) => Invoke("Commit", args);
    }

    public partial class TradeBankBatch : Sage.ObjectStore.MetaDataObject
    {
        public TradeBankBatch(params object[] args) : base(args) { }
        public dynamic CurrencyCoordinator { get => GetValue("CurrencyCoordinator"); set => SetValue("CurrencyCoordinator", value); }
        public dynamic CreateBatchItem(params object[] args) => Invoke("CreateBatchItem", args);
    }

    public partial class TradingAllocationEntryView : Sage.ObjectStore.MetaDataObject
    {
        public TradingAllocationEntryView(params object[] args) : base(args) { }
        public dynamic AllocateThisTime { get => GetValue("AllocateThisTime"); set => SetValue("AllocateThisTime", value); }
        public dynamic InstrumentNo { get => GetValue("InstrumentNo"); set => SetValue("InstrumentNo", value); }
        public dynamic Fields { get => GetValue("Fields"); set => SetValue("Fields", value); }
    }

    public partial class TradingAllocationEntryViews : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.CashBook.TradingAllocationEntryView>
    {
        public TradingAllocationEntryViews(params object[] args) : base(args) { }
    }

    public partial class UnspecifiedBankBatchFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public UnspecifiedBankBatchFactory(params object[] args) : base(args) { }
        public static UnspecifiedBankBatchFactory Factory { get; } = new UnspecifiedBankBatchFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class UnspecifiedBankBatch : Sage.ObjectStore.MetaDataObject
    {
        public UnspecifiedBankBatch(params object[] args) : base(args) { }
        public dynamic BatchType { get => GetValue("BatchType"); set => SetValue("BatchType", value); }
        public dynamic SpecifiedBatch { get => GetValue("SpecifiedBatch"); set => SetValue("SpecifiedBatch", value); }
    }
}
