// Stand-in for Sage 200's Sage.Manufacturing.BusinessObjects.BillOfMaterials.Coordinators namespace (assembly Sage.Manufacturing; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Manufacturing.BusinessObjects.BillOfMaterials.Coordinators
{
    public partial class AllocationCoordinatorFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public AllocationCoordinatorFactory(params object[] args) : base(args) { }
        public static AllocationCoordinatorFactory Factory { get; } = new AllocationCoordinatorFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class AllocationCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public AllocationCoordinator(params object[] args) : base(args) { }
        public dynamic BomAllocation { get => GetValue("BomAllocation"); set => SetValue("BomAllocation", value); }
        public dynamic Options { get => GetValue("Options"); set => SetValue("Options", value); }
        public dynamic Tasks { get => GetValue("Tasks"); set => SetValue("Tasks", value); }
        public System.Collections.IEnumerable ReservationResults { get => (System.Collections.IEnumerable)GetValue("ReservationResults", typeof(System.Collections.IEnumerable)); set => SetValue("ReservationResults", value); }
        public dynamic ResetState(params object[] args) => Invoke("ResetState", args);
        public dynamic Allocate(params object[] args) => Invoke("Allocate", args);
        public dynamic Reserve(params object[] args) => Invoke("Reserve", args);
    }

    public partial class BomAllocationStatus : Sage.ObjectStore.MetaDataObject
    {
        public BomAllocationStatus(params object[] args) : base(args) { }
        /// <summary>
        /// Built is a plain static auto-property in this stub, so it reads null until some code
        /// assigns it, whereas the library's Built names a defined allocation status.
        /// </summary>
        public static dynamic Built { get; set; }
    }

    public partial class BomBuildCoordinatorFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomBuildCoordinatorFactory(params object[] args) : base(args) { }
        public static BomBuildCoordinatorFactory Factory { get; } = new BomBuildCoordinatorFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class BomBuildCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public BomBuildCoordinator(params object[] args) : base(args) { }
        public dynamic BomAllocation { get => GetValue("BomAllocation"); set => SetValue("BomAllocation", value); }
        public dynamic BuildNumber { get => GetValue("BuildNumber"); set => SetValue("BuildNumber", value); }
        public dynamic BomBuildFinishedItems { get => GetValue("BomBuildFinishedItems"); set => SetValue("BomBuildFinishedItems", value); }
        public dynamic Prepare(params object[] args) => Invoke("Prepare", args);
        public dynamic Build(params object[] args) => Invoke("Build", args);
        public dynamic RecordBuiltItemsMode { get => GetValue("RecordBuiltItemsMode"); set => SetValue("RecordBuiltItemsMode", value); }
    }

    public partial class BomProcessingResultType : Sage.ObjectStore.MetaDataObject
    {
        public BomProcessingResultType(params object[] args) : base(args) { }
        /// <summary>
        /// These two are settable statics that read null until assigned, unlike Subassembly and
        /// Unit below, which go through InvokeStatic; in the library each names a defined result
        /// type.
        /// </summary>
        public static dynamic UnshippedNoAssembliesOnHand { get; set; }
        public static dynamic AssembliesForWipeout { get; set; }
        public static dynamic Subassembly => InvokeStatic(typeof(BomProcessingResultType), "Subassembly", new object[0]);
        public static dynamic Unit => InvokeStatic(typeof(BomProcessingResultType), "Unit", new object[0]);
    }

    public partial class BomProcessingResult : Sage.ObjectStore.MetaDataObject
    {
        public BomProcessingResult(params object[] args) : base(args) { }
        public dynamic QuantityShort { get => GetValue("QuantityShort"); set => SetValue("QuantityShort", value); }
        public dynamic ResultType { get => GetValue("ResultType"); set => SetValue("ResultType", value); }
        public dynamic StockItem { get => GetValue("StockItem"); set => SetValue("StockItem", value); }
    }

    public partial class BomProcessingTaskFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BomProcessingTaskFactory(params object[] args) : base(args) { }
        public static BomProcessingTaskFactory Factory { get; } = new BomProcessingTaskFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class BomProcessingTask : Sage.ObjectStore.MetaDataObject
    {
        public BomProcessingTask(params object[] args) : base(args) { }
        public dynamic BomRecord { get => GetValue("BomRecord"); set => SetValue("BomRecord", value); }
    }

    public partial class BomShortageAction : Sage.ObjectStore.MetaDataObject
    {
        public BomShortageAction(params object[] args) : base(args) { }
        /// <summary>
        /// Stop reads null here until assigned, while Cancel goes through InvokeStatic; the library
        /// gives a defined action for both.
        /// </summary>
        public static dynamic Stop { get; set; }
        public static dynamic Cancel => InvokeStatic(typeof(BomShortageAction), "Cancel", new object[0]);
    }

    public partial class BomSubassemblyStockLevelTreatment : Sage.ObjectStore.MetaDataObject
    {
        public BomSubassemblyStockLevelTreatment(params object[] args) : base(args) { }
        /// <summary>
        /// Both treatments read null in this stub until assigned, unlike the library's defined
        /// values.
        /// </summary>
        public static dynamic IgnoreAssembliesOnHand { get; set; }
        public static dynamic ConsumeAssembliesOnHand { get; set; }
        public static dynamic KeepStockParentQuantity => InvokeStatic(typeof(BomSubassemblyStockLevelTreatment), "KeepStockParentQuantity", new object[0]);
    }

    public partial class MseWarehouseCollectionFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public MseWarehouseCollectionFactory(params object[] args) : base(args) { }
        public static MseWarehouseCollectionFactory Factory { get; } = new MseWarehouseCollectionFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class MseWarehouseCollection : Sage.ObjectStore.PersistentObjectCollection<Sage.Manufacturing.BusinessObjects.BillOfMaterials.Coordinators.MseWarehouse>
    {
        public MseWarehouseCollection(params object[] args) : base(args) { }
    }

    public partial class MseWarehouse : Sage.ObjectStore.MetaDataObject
    {
        public MseWarehouse(params object[] args) : base(args) { }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
    }
}
