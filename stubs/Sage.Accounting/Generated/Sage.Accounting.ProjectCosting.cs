// Stand-in for Sage 200's Sage.Accounting.ProjectCosting namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.ProjectCosting
{
    public partial class NominalCodeFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public NominalCodeFactory(params object[] args) : base(args) { }
        public static NominalCodeFactory Factory { get; } = new NominalCodeFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class PCCostItemFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCCostItemFactory(params object[] args) : base(args) { }
        public static PCCostItemFactory Factory { get; } = new PCCostItemFactory();
        public dynamic FetchWithCode(params object[] args) => Invoke("FetchWithCode", args);
    }

    public partial class PCCostItem : Sage.ObjectStore.MetaDataObject
    {
        public PCCostItem(params object[] args) : base(args) { }
        public dynamic PCCostItemID { get => GetValue("PCCostItemID"); set => SetValue("PCCostItemID", value); }
        public dynamic DefaultExpenseNominalCode { get => GetValue("DefaultExpenseNominalCode"); set => SetValue("DefaultExpenseNominalCode", value); }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
    }

    public partial class PCProjectCostItem : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectCostItem(params object[] args) : base(args) { }
        public dynamic GetProject(params object[] args) => Invoke("GetProject", args);
    }

    public partial class PCProjectCostItemsFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectCostItemsFactory(params object[] args) : base(args) { }
        public static PCProjectCostItemsFactory Factory { get; } = new PCProjectCostItemsFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectCostItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.ProjectCosting.PCProjectCostItem>
    {
        public PCProjectCostItems(params object[] args) : base(args) { }
    }

    public partial class PCProjectFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectFactory(params object[] args) : base(args) { }
        public static PCProjectFactory Factory { get; } = new PCProjectFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class PCProjectItem : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectItem(params object[] args) : base(args) { }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
    }

    public partial class PCProject : Sage.Accounting.ProjectCosting.PCProjectItem
    {
        public PCProject(params object[] args) : base(args) { }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
    }

    public partial class StockDiscoveryGoodsInMovementActivity : Sage.Accounting.Stock.StockMovementActivity
    {
        public StockDiscoveryGoodsInMovementActivity(params object[] args) : base(args) { }
    }

    public partial class StockWriteOffMovementActivity : Sage.Accounting.Stock.StockMovementActivity
    {
        public StockWriteOffMovementActivity(params object[] args) : base(args) { }
    }

    public partial class PCProjectTree : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectTree(params object[] args) : base(args) { }
    }

    public partial class ProjectHierarchyTreeCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public ProjectHierarchyTreeCoordinator(params object[] args) : base(args) { }
    }

    public partial class PCProjectItemInfoView : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectItemInfoView(params object[] args) : base(args) { }
    }

    public partial class PCAnalysisFieldSelection : Sage.ObjectStore.MetaDataObject
    {
        public PCAnalysisFieldSelection(params object[] args) : base(args) { }
    }

    public partial class PCProjectItemAdjustmentCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectItemAdjustmentCoordinator(params object[] args) : base(args) { }
    }

    public partial class PCAnalysisFieldSelections : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.ProjectCosting.PCAnalysisFieldSelection>
    {
        public PCAnalysisFieldSelections(params object[] args) : base(args) { }
    }
}
