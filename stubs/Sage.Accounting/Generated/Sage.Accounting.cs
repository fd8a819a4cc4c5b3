// Stand-in for Sage 200's Sage.Accounting namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting
{
    public partial class Application : Sage.ObjectStore.MetaDataObject
    {
        public Application(params object[] args) : base(args) { }
        public static dynamic AllowableWarnings { get; set; }
        public static dynamic Lock(params object[] args) => throw new System.NotSupportedException("The Sage 200 stand-in does not provide Application.Lock.");
        public static dynamic RootPath { get; set; }
    }

    public enum BankBatchTypeEnum
    {
        SalesBankReceiptBatch,
        SalesBankPaymentBatch,
        PurchaseBankPaymentBatch,
        PurchaseBankReceiptBatch,
        PurchasePayment,
        PurchaseRefund,
        Sales,
        SalesPayment,
    }

    public partial class Company : Sage.ObjectStore.MetaDataObject
    {
        public Company(params object[] args) : base(args) { }
    }

    public partial class PersistentPOPOrderReturnLine : Sage.ObjectStore.MetaDataObject
    {
        public PersistentPOPOrderReturnLine(params object[] args) : base(args) { }
        public dynamic POPOrderReturnLine { get => GetValue("POPOrderReturnLine"); set => SetValue("POPOrderReturnLine", value); }
        public dynamic LineType { get => GetValue("LineType"); set => SetValue("LineType", value); }
        public dynamic ItemCode { get => GetValue("ItemCode"); set => SetValue("ItemCode", value); }
    }

    public partial class PersistentWarehouse : Sage.ObjectStore.MetaDataObject
    {
        public PersistentWarehouse(params object[] args) : base(args) { }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
    }

    public enum CreateInstrumentTypeEnum
    {
        OpeningBalanceCredit,
        OpeningBalanceInvoice,
        PurchaseInvoice,
        PurchaseCreditNote,
        Payment,
        Receipt,
        OpeningBalanceCreditNote,
        Invoice,
        CreditNote,
        SalesBankReceipt,
        CashBookPayment,
        CreditNoteOpeningBalance,
        InvoiceOpeningBalance,
        OpenBalanceCreditNote,
        OpenBalanceInvoice,
        PaymentInstrument,
        ReceiptInstrument,
        SalesPayment,
        SalesReceipt,
        Undefined,
    }

    public partial class PersistentPLPostedSupplierTrans : Sage.ObjectStore.MetaDataObject
    {
        public PersistentPLPostedSupplierTrans(params object[] args) : base(args) { }
        public dynamic First { get => GetValue("First"); set => SetValue("First", value); }
    }

    public partial class PersistentPCProjectRootStatusVws : Sage.ObjectStore.MetaDataObject
    {
        public PersistentPCProjectRootStatusVws(params object[] args) : base(args) { }
        /// <summary>
        /// Find throws NotSupportedException in this stub. First and IsEmpty are plain bag fields
        /// that stay null until they are set, and nothing fills them from a search.
        /// </summary>
        public dynamic Find(params object[] args) => Invoke("Find", args);
        public dynamic First { get => GetValue("First"); set => SetValue("First", value); }
        public dynamic IsEmpty { get => GetValue("IsEmpty"); set => SetValue("IsEmpty", value); }
    }

    public partial class PersistentStockItem : Sage.ObjectStore.MetaDataObject
    {
        public PersistentStockItem(params object[] args) : base(args) { }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
    }
}
