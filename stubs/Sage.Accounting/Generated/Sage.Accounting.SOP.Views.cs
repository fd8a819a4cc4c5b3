// Stand-in for Sage 200's Sage.Accounting.SOP.Views namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.SOP.Views
{
    public partial class Field : Sage.ObjectStore.MetaDataObject
    {
        public Field(params object[] args) : base(args) { }
        public dynamic Value { get => GetValue("Value"); set => SetValue("Value", value); }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
        public dynamic AddInTableName { get => GetValue("AddInTableName"); set => SetValue("AddInTableName", value); }
    }

    public partial class SOPInvCredPreparedItem : Sage.ObjectStore.MetaDataObject
    {
        public SOPInvCredPreparedItem(params object[] args) : base(args) { }
        public dynamic InvoiceCreditNo { get => GetValue("InvoiceCreditNo"); set => SetValue("InvoiceCreditNo", value); }
        public dynamic SYSDocumentLayoutVersionID { get => GetValue("SYSDocumentLayoutVersionID"); set => SetValue("SYSDocumentLayoutVersionID", value); }
        public dynamic InvoiceCreditType { get => GetValue("InvoiceCreditType"); set => SetValue("InvoiceCreditType", value); }
    }

    public partial class SOPInvoiceCredit : Sage.ObjectStore.MetaDataObject
    {
        public SOPInvoiceCredit(params object[] args) : base(args) { }
    }

    public partial class SOPInvoiceCredits : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.Views.SOPInvoiceCredit>
    {
        public SOPInvoiceCredits(params object[] args) : base(args) { }
    }

    public partial class SOPOrderItemView : Sage.ObjectStore.MetaDataObject
    {
        public SOPOrderItemView(params object[] args) : base(args) { }
        public dynamic SOPOrderReturn { get => GetValue("SOPOrderReturn"); set => SetValue("SOPOrderReturn", value); }
        public dynamic DocumentNo { get => GetValue("DocumentNo"); set => SetValue("DocumentNo", value); }
        public dynamic DocumentDate { get => GetValue("DocumentDate"); set => SetValue("DocumentDate", value); }
        public dynamic AccountReference { get => GetValue("AccountReference"); set => SetValue("AccountReference", value); }
        public dynamic AccountName { get => GetValue("AccountName"); set => SetValue("AccountName", value); }
        public dynamic DocumentValue { get => GetValue("DocumentValue"); set => SetValue("DocumentValue", value); }
        public dynamic ConsolidatedBilling { get => GetValue("ConsolidatedBilling"); set => SetValue("ConsolidatedBilling", value); }
    }

    public partial class SOPOrderItem : Sage.ObjectStore.MetaDataObject
    {
        public SOPOrderItem(params object[] args) : base(args) { }
        public dynamic AccountReference { get => GetValue("AccountReference"); set => SetValue("AccountReference", value); }
        public dynamic ConsolidatedBilling { get => GetValue("ConsolidatedBilling"); set => SetValue("ConsolidatedBilling", value); }
    }

    public partial class SOPOrderItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.Views.SOPOrderItem>
    {
        public SOPOrderItems(params object[] args) : base(args) { }
    }

    public partial class SOPPostInvCredCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public SOPPostInvCredCoordinator(params object[] args) : base(args) { }
        public dynamic SelectorType { get => GetValue("SelectorType"); set => SetValue("SelectorType", value); }
        public dynamic SingleDocumentNo { get => GetValue("SingleDocumentNo"); set => SetValue("SingleDocumentNo", value); }
        public dynamic PopulateInvoiceCreditItems(params object[] args) => Invoke("PopulateInvoiceCreditItems", args);
        public dynamic PostInvoiceCredits(params object[] args) => Invoke("PostInvoiceCredits", args);
        public dynamic InvoiceCreditItems { get => GetValue("InvoiceCreditItems"); set => SetValue("InvoiceCreditItems", value); }
    }

    public enum SOPPostInvCredSelectorTypeEnum
    {
        SOPOrder,
        SOPReturn,
        SOPCreditNote,
        SOPInvoice,
        NonRegularCreditNote,
        Order,
        Returns,
        SOPInvoiceFull,
    }

    public partial class SOPPrintInvCredCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public SOPPrintInvCredCoordinator(params object[] args) : base(args) { }
        public dynamic OrderNumberTo { get => GetValue("OrderNumberTo"); set => SetValue("OrderNumberTo", value); }
        public dynamic SingleInvoiceNumber { get => GetValue("SingleInvoiceNumber"); set => SetValue("SingleInvoiceNumber", value); }
        public dynamic DoPrintInvoices { get => GetValue("DoPrintInvoices"); set => SetValue("DoPrintInvoices", value); }
        public dynamic InvoiceCreditDate { get => GetValue("InvoiceCreditDate"); set => SetValue("InvoiceCreditDate", value); }
        public dynamic ApplyFilters(params object[] args) => Invoke("ApplyFilters", args);
        public dynamic FilteredOrderList { get => GetValue("FilteredOrderList"); set => SetValue("FilteredOrderList", value); }
        public dynamic LockingCoordinator { get => GetValue("LockingCoordinator"); set => SetValue("LockingCoordinator", value); }
        public dynamic PrepareInvoiceCreditsToPrint(params object[] args) => Invoke("PrepareInvoiceCreditsToPrint", args);
        public dynamic PreparedItems { get => GetValue("PreparedItems"); set => SetValue("PreparedItems", value); }
        public dynamic ClearCriteria(params object[] args) => Invoke("ClearCriteria", args);
        public dynamic OrderNumberFrom { get => GetValue("OrderNumberFrom"); set => SetValue("OrderNumberFrom", value); }
    }

    public partial class SOPReturns : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.Factories.SOPReturn>
    {
        public SOPReturns(params object[] args) : base(args) { }
    }

    public partial class SYSDocumentLayoutVersion : Sage.ObjectStore.MetaDataObject
    {
        public SYSDocumentLayoutVersion(params object[] args) : base(args) { }
        public dynamic SYSDocumentLayoutVersionID { get => GetValue("SYSDocumentLayoutVersionID"); set => SetValue("SYSDocumentLayoutVersionID", value); }
    }
}
