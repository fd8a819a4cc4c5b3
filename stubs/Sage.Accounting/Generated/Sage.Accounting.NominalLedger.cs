// Stand-in for Sage 200's Sage.Accounting.NominalLedger namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.NominalLedger
{
    public partial class AlternativeItem : Sage.ObjectStore.MetaDataObject
    {
        public AlternativeItem(params object[] args) : base(args) { }
        public dynamic StockItemAlternative { get => GetValue("StockItemAlternative"); set => SetValue("StockItemAlternative", value); }
        public dynamic Item { get => GetValue("Item"); set => SetValue("Item", value); }
        public dynamic Preferred { get => GetValue("Preferred"); set => SetValue("Preferred", value); }
    }

    public partial class AlternativeItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.NominalLedger.AlternativeItem>
    {
        public AlternativeItems(params object[] args) : base(args) { }
    }

    public enum LedgerNumberEnum
    {
        NominalLedger,
    }

    public partial class NominalCode : Sage.ObjectStore.MetaDataObject
    {
        public NominalCode(params object[] args) : base(args) { }
    }

    public partial class NominalCodes : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.NominalLedger.NominalCode>
    {
        public NominalCodes(params object[] args) : base(args) { }
        public dynamic FindNominalCode(params object[] args) => Invoke("FindNominalCode", args);
    }

    public partial class NominalJournalInstrument : Sage.ObjectStore.MetaDataObject
    {
        public NominalJournalInstrument(params object[] args) : base(args) { }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
        public dynamic CreateNewInstrumentItem(params object[] args) => Invoke("CreateNewInstrumentItem", args);
    }

    public partial class NominalModuleFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public NominalModuleFactory(params object[] args) : base(args) { }
        public static NominalModuleFactory Factory { get; } = new NominalModuleFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class NominalNextJournalReferenceNumberFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public NominalNextJournalReferenceNumberFactory(params object[] args) : base(args) { }
        public static NominalNextJournalReferenceNumberFactory Factory { get; } = new NominalNextJournalReferenceNumberFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class NominalNextJournalReferenceNumber : Sage.ObjectStore.MetaDataObject
    {
        public NominalNextJournalReferenceNumber(params object[] args) : base(args) { }
        public dynamic GetNextJournalReferenceNo(params object[] args) => Invoke("GetNextJournalReferenceNo", args);
    }

    public enum NominalUsageTypeEnum
    {
        NominalStockType,
        NominalRevenueType,
        NominalAccruedReceiptType,
        NominalIssuesType,
        Issues,
        Receipts,
        Sales,
        Stock,
    }

    public partial class PendingNominalBatchEntriesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PendingNominalBatchEntriesFactory(params object[] args) : base(args) { }
        public static PendingNominalBatchEntriesFactory Factory { get; } = new PendingNominalBatchEntriesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PendingNominalBatchEntries : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.NominalLedger.PendingNominalBatchEntry>
    {
        public PendingNominalBatchEntries(params object[] args) : base(args) { }
        public dynamic Update(params object[] args) => Invoke("Update", args);
    }

    public partial class PendingNominalBatchEntryFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PendingNominalBatchEntryFactory(params object[] args) : base(args) { }
        public static PendingNominalBatchEntryFactory Factory { get; } = new PendingNominalBatchEntryFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PendingNominalBatchEntryItem : Sage.ObjectStore.MetaDataObject
    {
        public PendingNominalBatchEntryItem(params object[] args) : base(args) { }
    }

    public partial class PendingNominalBatchEntry : Sage.ObjectStore.MetaDataObject
    {
        public PendingNominalBatchEntry(params object[] args) : base(args) { }
        public dynamic MetaData { get => GetValue("MetaData"); set => SetValue("MetaData", value); }
        public dynamic JournalInstrument { get => GetValue("JournalInstrument"); set => SetValue("JournalInstrument", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic CreateNewBatchItem(params object[] args) => Invoke("CreateNewBatchItem", args);
        public dynamic PendingNominalBatchItems { get => GetValue("PendingNominalBatchItems"); set => SetValue("PendingNominalBatchItems", value); }
    }

    public partial class PersistentProductGroup : Sage.Accounting.Stock.ProductGroup
    {
        public PersistentProductGroup(params object[] args) : base(args) { }
        public dynamic DoItemsUseUnits { get => GetValue("DoItemsUseUnits"); set => SetValue("DoItemsUseUnits", value); }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
    }

    public partial class PostingReference : Sage.ObjectStore.MetaDataObject
    {
        public PostingReference(params object[] args) : base(args) { }
    }

    public partial class STKAutoGenerateSeparator : Sage.ObjectStore.MetaDataObject
    {
        public STKAutoGenerateSeparator(params object[] args) : base(args) { }
    }

    public partial class STKAutoGenerateSeparators : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.NominalLedger.STKAutoGenerateSeparator>
    {
        public STKAutoGenerateSeparators(params object[] args) : base(args) { }
    }

    public partial class StockItemSupplier : Sage.ObjectStore.MetaDataObject
    {
        public StockItemSupplier(params object[] args) : base(args) { }
        public dynamic Supplier { get => GetValue("Supplier"); set => SetValue("Supplier", value); }
        public dynamic Item { get => GetValue("Item"); set => SetValue("Item", value); }
        public dynamic Preferred { get => GetValue("Preferred"); set => SetValue("Preferred", value); }
    }

    public partial class StockItemSuppliers : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.NominalLedger.StockItemSupplier>
    {
        public StockItemSuppliers(params object[] args) : base(args) { }
    }

    public partial class StockItemUnitUOMType : Sage.ObjectStore.MetaDataObject
    {
        public StockItemUnitUOMType(params object[] args) : base(args) { }
        public dynamic StockItemUnit { get => GetValue("StockItemUnit"); set => SetValue("StockItemUnit", value); }
    }

    public enum TaxTypeEnum
    {
        None,
    }

    public partial class UpdateFlag : Sage.ObjectStore.MetaDataObject
    {
        public UpdateFlag(params object[] args) : base(args) { }
    }

    public partial class UpdateFlags : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.NominalLedger.UpdateFlag>
    {
        public UpdateFlags(params object[] args) : base(args) { }
        public static dynamic UpdateChildren { get; set; }
        public static dynamic SkipTimestampUpdate => InvokeStatic(typeof(UpdateFlags), "SkipTimestampUpdate", new object[0]);
    }

    public partial class WarehouseItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.WarehouseItem>
    {
        public WarehouseItems(params object[] args) : base(args) { }
    }

    public partial class NominalCodeFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public NominalCodeFactory(params object[] args) : base(args) { }
        public static NominalCodeFactory Factory { get; } = new NominalCodeFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class NominalJournalInstrumentItem : Sage.ObjectStore.MetaDataObject
    {
        public NominalJournalInstrumentItem(params object[] args) : base(args) { }
    }

    public partial class NominalManualJournalInstrumentFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public NominalManualJournalInstrumentFactory(params object[] args) : base(args) { }
        public static NominalManualJournalInstrumentFactory Factory { get; } = new NominalManualJournalInstrumentFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }
}
