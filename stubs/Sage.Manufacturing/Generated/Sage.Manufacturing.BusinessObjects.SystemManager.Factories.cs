// Stand-in for Sage 200's Sage.Manufacturing.BusinessObjects.SystemManager.Factories namespace (assembly Sage.Manufacturing; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Manufacturing.BusinessObjects.SystemManager.Factories
{
    public partial class BomComponentLineCollection : Sage.ObjectStore.PersistentObjectCollection<Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomComponentLine>
    {
        public BomComponentLineCollection(params object[] args) : base(args) { }
    }

    public partial class BomComponentLineFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomComponentLineFactory(params object[] args) : base(args) { }
        public static BomComponentLineFactory Factory { get; } = new BomComponentLineFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    /// <summary>
    /// This stub's enum declares only Comment, where the library's enum has further component line
    /// types.
    /// </summary>
    public enum BomComponentLineType
    {
        Comment,
    }

    public partial class BomOperationComponentFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomOperationComponentFactory(params object[] args) : base(args) { }
        public static BomOperationComponentFactory Factory { get; } = new BomOperationComponentFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class BomOperationFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomOperationFactory(params object[] args) : base(args) { }
        public static BomOperationFactory Factory { get; } = new BomOperationFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class BomOperationLineCollection : Sage.ObjectStore.PersistentObjectCollection<Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomOperationLine>
    {
        public BomOperationLineCollection(params object[] args) : base(args) { }
    }

    public partial class BomOperationLineFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomOperationLineFactory(params object[] args) : base(args) { }
        public static BomOperationLineFactory Factory { get; } = new BomOperationLineFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public enum BomOperationLineType
    {
        Operation,
        Subcontract,
        CommentLine,
        Comment,
    }

    public partial class BomOperationResourceFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomOperationResourceFactory(params object[] args) : base(args) { }
        public static BomOperationResourceFactory Factory { get; } = new BomOperationResourceFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class BomOperationResource : Sage.ObjectStore.MetaDataObject
    {
        public BomOperationResource(params object[] args) : base(args) { }
        public dynamic SequenceNumber { get => GetValue("SequenceNumber"); set => SetValue("SequenceNumber", value); }
    }

    public partial class BomOperationSubcontractSupplierFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomOperationSubcontractSupplierFactory(params object[] args) : base(args) { }
        public static BomOperationSubcontractSupplierFactory Factory { get; } = new BomOperationSubcontractSupplierFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class BomReasonForHoldFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomReasonForHoldFactory(params object[] args) : base(args) { }
        public static BomReasonForHoldFactory Factory { get; } = new BomReasonForHoldFactory();
    }

    public partial class CostHeadingFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public CostHeadingFactory(params object[] args) : base(args) { }
        public static CostHeadingFactory Factory { get; } = new CostHeadingFactory();
    }

    public partial class MseStockItemFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public MseStockItemFactory(params object[] args) : base(args) { }
        public static MseStockItemFactory Factory { get; } = new MseStockItemFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class OperationFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public OperationFactory(params object[] args) : base(args) { }
        public static OperationFactory Factory { get; } = new OperationFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class SupplierAccountFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SupplierAccountFactory(params object[] args) : base(args) { }
        public static SupplierAccountFactory Factory { get; } = new SupplierAccountFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }
}
