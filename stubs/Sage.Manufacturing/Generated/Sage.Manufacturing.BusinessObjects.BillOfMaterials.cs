// Stand-in for Sage 200's Sage.Manufacturing.BusinessObjects.BillOfMaterials namespace (assembly Sage.Manufacturing; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Manufacturing.BusinessObjects.BillOfMaterials
{
    public partial class BomComponentLine : Sage.ObjectStore.MetaDataObject
    {
        public BomComponentLine(params object[] args) : base(args) { }
        public dynamic SequenceNumber { get => GetValue("SequenceNumber"); set => SetValue("SequenceNumber", value); }
        public dynamic LineType { get => GetValue("LineType"); set => SetValue("LineType", value); }
        public dynamic StockItem { get => GetValue("StockItem"); set => SetValue("StockItem", value); }
        public dynamic StockCode { get => GetValue("StockCode"); set => SetValue("StockCode", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
    }

    public partial class BomOperationComponent : Sage.ObjectStore.MetaDataObject
    {
        public BomOperationComponent(params object[] args) : base(args) { }
        public dynamic BomComponentLineObject { get => GetValue("BomComponentLineObject"); set => SetValue("BomComponentLineObject", value); }
        public dynamic BomComponentLineID { get => GetValue("BomComponentLineID"); set => SetValue("BomComponentLineID", value); }
        public dynamic BomOperationLineID { get => GetValue("BomOperationLineID"); set => SetValue("BomOperationLineID", value); }
        public dynamic BomOperationLineObject { get => GetValue("BomOperationLineObject"); set => SetValue("BomOperationLineObject", value); }
    }

    public partial class BomOperationLine : Sage.ObjectStore.MetaDataObject
    {
        public BomOperationLine(params object[] args) : base(args) { }
        public dynamic SequenceNumber { get => GetValue("SequenceNumber"); set => SetValue("SequenceNumber", value); }
        public dynamic LineType { get => GetValue("LineType"); set => SetValue("LineType", value); }
        public dynamic BomOperationObject { get => GetValue("BomOperationObject"); set => SetValue("BomOperationObject", value); }
        public dynamic OPOperationID { get => GetValue("OPOperationID"); set => SetValue("OPOperationID", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
    }

    public partial class BomOperationSubcontractSupplier : Sage.ObjectStore.MetaDataObject
    {
        public BomOperationSubcontractSupplier(params object[] args) : base(args) { }
        public dynamic SupplierAccountRef { get => GetValue("SupplierAccountRef"); set => SetValue("SupplierAccountRef", value); }
        public dynamic Supplier { get => GetValue("Supplier"); set => SetValue("Supplier", value); }
    }

    public partial class BomOperation : Sage.ObjectStore.MetaDataObject
    {
        public BomOperation(params object[] args) : base(args) { }
        /// <summary>
        /// This method and SetAnalysisValueByPropertyName throw NotSupportedException in this stub.
        /// The SDK's versions do the work.
        /// </summary>
        public dynamic PopulateFromOperationsRegister(params object[] args) => Invoke("PopulateFromOperationsRegister", args);
        public dynamic Subcontract { get => GetValue("Subcontract"); set => SetValue("Subcontract", value); }
        public dynamic OperationResources { get => GetValue("OperationResources"); set => SetValue("OperationResources", value); }
        public dynamic SubcontractSuppliers { get => GetValue("SubcontractSuppliers"); set => SetValue("SubcontractSuppliers", value); }
        public dynamic BomOperationComponents { get => GetValue("BomOperationComponents"); set => SetValue("BomOperationComponents", value); }
    }

    public partial class BomRecord : Sage.ObjectStore.MetaDataObject, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public BomRecord(params object[] args) : base(args) { }
        public dynamic IsOnHold { get => GetValue("IsOnHold"); set => SetValue("IsOnHold", value); }
        public dynamic BuildPackageSelector { get => GetValue("BuildPackageSelector"); set => SetValue("BuildPackageSelector", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class BomAllocationFinishedItem : Sage.ObjectStore.MetaDataObject
    {
        public BomAllocationFinishedItem(params object[] args) : base(args) { }
    }
}
