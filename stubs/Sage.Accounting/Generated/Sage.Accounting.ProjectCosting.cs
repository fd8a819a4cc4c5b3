// Stand-in for Sage 200's Sage.Accounting.ProjectCosting namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.ProjectCosting
{
    public partial class PCCostItemFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCCostItemFactory(params object[] args) : base(args) { }
        public static PCCostItemFactory Factory { get; } = new PCCostItemFactory();
        /// <summary>
        /// Factory methods in this stub are untyped: each one passes its arguments to Invoke by
        /// method name and returns dynamic, whereas the Sage 200 factories declare typed parameters
        /// and return typed business objects.
        /// </summary>
        public dynamic FetchWithCode(params object[] args) => Invoke("FetchWithCode", args);
    }

    public partial class PCCostItem : Sage.ObjectStore.MetaDataObject
    {
        public PCCostItem(params object[] args) : base(args) { }
        /// <summary>
        /// Properties in this stub are dynamic values kept in the property bag under their own
        /// names, while Sage 200 declares them with fixed types, so type mismatches that Sage 200
        /// would reject at compile time only surface here at run time.
        /// </summary>
        public dynamic PCCostItemID { get => GetValue("PCCostItemID"); set => SetValue("PCCostItemID", value); }
        public dynamic DefaultExpenseNominalCode { get => GetValue("DefaultExpenseNominalCode"); set => SetValue("DefaultExpenseNominalCode", value); }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
    }

    public partial class PCProjectCostItem : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectCostItem(params object[] args) : base(args) { }
        public dynamic GetProject(params object[] args) => Invoke("GetProject", args);
        public dynamic AnalysisFieldSelections { get => GetValue("AnalysisFieldSelections"); set => SetValue("AnalysisFieldSelections", value); }
        public dynamic DefaultExpenseNominalCode { get => GetValue("DefaultExpenseNominalCode"); set => SetValue("DefaultExpenseNominalCode", value); }
        public dynamic DefaultRevenueNominalCode { get => GetValue("DefaultRevenueNominalCode"); set => SetValue("DefaultRevenueNominalCode", value); }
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
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectItem : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectItem(params object[] args) : base(args) { }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
        public dynamic AnalysisFieldSelections { get => GetValue("AnalysisFieldSelections"); set => SetValue("AnalysisFieldSelections", value); }
        public dynamic BillingContracts { get => GetValue("BillingContracts"); set => SetValue("BillingContracts", value); }
        public dynamic ParentProject { get => GetValue("ParentProject"); set => SetValue("ParentProject", value); }
    }

    public partial class PCProject : Sage.Accounting.ProjectCosting.PCProjectItem
    {
        public PCProject(params object[] args) : base(args) { }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
    }

    public partial class PCProjectTree : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectTree(params object[] args) : base(args) { }
        public dynamic AddNode(params object[] args) => Invoke("AddNode", args);
        public dynamic GetImmediateChildren(params object[] args) => Invoke("GetImmediateChildren", args);
        public dynamic RootProjectItemUniqueIdentity { get => GetValue("RootProjectItemUniqueIdentity"); set => SetValue("RootProjectItemUniqueIdentity", value); }
    }

    public partial class ProjectHierarchyTreeCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public ProjectHierarchyTreeCoordinator(params object[] args) : base(args) { }
        public dynamic PCProjectTree { get => GetValue("PCProjectTree"); set => SetValue("PCProjectTree", value); }
        public dynamic UpdateExcludingAttachments(params object[] args) => Invoke("UpdateExcludingAttachments", args);
    }

    public partial class PCProjectItemInfoView : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectItemInfoView(params object[] args) : base(args) { }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
        public dynamic PCProjectItem { get => GetValue("PCProjectItem"); set => SetValue("PCProjectItem", value); }
        public dynamic PCProjectItemType { get => GetValue("PCProjectItemType"); set => SetValue("PCProjectItemType", value); }
    }

    public partial class PCAnalysisFieldSelection : Sage.ObjectStore.MetaDataObject
    {
        public PCAnalysisFieldSelection(params object[] args) : base(args) { }
        public dynamic AnalysisField { get => GetValue("AnalysisField"); set => SetValue("AnalysisField", value); }
        public dynamic AnalysisFieldName { get => GetValue("AnalysisFieldName"); set => SetValue("AnalysisFieldName", value); }
        public dynamic AnalysisFieldType { get => GetValue("AnalysisFieldType"); set => SetValue("AnalysisFieldType", value); }
        public dynamic AnalysisFieldValue { get => GetValue("AnalysisFieldValue"); set => SetValue("AnalysisFieldValue", value); }
        public dynamic SelectionMustAlwaysBeMade { get => GetValue("SelectionMustAlwaysBeMade"); set => SetValue("SelectionMustAlwaysBeMade", value); }
    }

    public partial class PCProjectItemAdjustmentCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectItemAdjustmentCoordinator(params object[] args) : base(args) { }
        public dynamic JournalNumber { get => GetValue("JournalNumber"); set => SetValue("JournalNumber", value); }
        public dynamic Post(params object[] args) => Invoke("Post", args);
        public dynamic ProjectAdjustmentItems { get => GetValue("ProjectAdjustmentItems"); set => SetValue("ProjectAdjustmentItems", value); }
        public dynamic TotalGoodsValue { get => GetValue("TotalGoodsValue"); set => SetValue("TotalGoodsValue", value); }
        public dynamic UseJournalNumber { get => GetValue("UseJournalNumber"); set => SetValue("UseJournalNumber", value); }
    }

    public partial class PCAnalysisFieldSelections : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.ProjectCosting.PCAnalysisFieldSelection>
    {
        public PCAnalysisFieldSelections(params object[] args) : base(args) { }
    }

    public partial class BillingContract : Sage.ObjectStore.MetaDataObject
    {
        public BillingContract(params object[] args) : base(args) { }
        public dynamic Customer { get => GetValue("Customer"); set => SetValue("Customer", value); }
        public dynamic Project { get => GetValue("Project"); set => SetValue("Project", value); }
        public dynamic UnitOfMeasure { get => GetValue("UnitOfMeasure"); set => SetValue("UnitOfMeasure", value); }
    }

    public partial class PCAnalysisField : Sage.ObjectStore.MetaDataObject
    {
        public PCAnalysisField(params object[] args) : base(args) { }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
    }

    public partial class PCAnalysisFieldValue : Sage.ObjectStore.MetaDataObject
    {
        public PCAnalysisFieldValue(params object[] args) : base(args) { }
        public dynamic ValueAsText { get => GetValue("ValueAsText"); set => SetValue("ValueAsText", value); }
    }

    public partial class PCCostGroup : Sage.ObjectStore.MetaDataObject
    {
        public PCCostGroup(params object[] args) : base(args) { }
    }

    public partial class PCCostRevenueSummaryView : Sage.ObjectStore.MetaDataObject
    {
        public PCCostRevenueSummaryView(params object[] args) : base(args) { }
        public dynamic PCProjectItemID { get => GetValue("PCProjectItemID"); set => SetValue("PCProjectItemID", value); }
    }

    public partial class PCProjectAdjustmentItem : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectAdjustmentItem(params object[] args) : base(args) { }
    }

    public partial class PCProjectLevel : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectLevel(params object[] args) : base(args) { }
    }

    public partial class PCProjectPurchaseAnalysisCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectPurchaseAnalysisCoordinator(params object[] args) : base(args) { }
        public dynamic ProjectAnalysisItems { get => GetValue("ProjectAnalysisItems"); set => SetValue("ProjectAnalysisItems", value); }
        public dynamic TransactionAnalysisHeading { get => GetValue("TransactionAnalysisHeading"); set => SetValue("TransactionAnalysisHeading", value); }
        public dynamic UseDetails { get => GetValue("UseDetails"); set => SetValue("UseDetails", value); }
    }

    public partial class PCProjectRevenueAnalysisItem : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectRevenueAnalysisItem(params object[] args) : base(args) { }
        public dynamic GoodsValue { get => GetValue("GoodsValue"); set => SetValue("GoodsValue", value); }
        public dynamic NominalSpecification { get => GetValue("NominalSpecification"); set => SetValue("NominalSpecification", value); }
        public dynamic Project { get => GetValue("Project"); set => SetValue("Project", value); }
        public dynamic ProjectCostItem { get => GetValue("ProjectCostItem"); set => SetValue("ProjectCostItem", value); }
    }

    public partial class PCProjectSalesAnalysisCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectSalesAnalysisCoordinator(params object[] args) : base(args) { }
        public dynamic ProjectAnalysisItems { get => GetValue("ProjectAnalysisItems"); set => SetValue("ProjectAnalysisItems", value); }
        public dynamic TransactionAnalysisHeading { get => GetValue("TransactionAnalysisHeading"); set => SetValue("TransactionAnalysisHeading", value); }
        public dynamic UseDetails { get => GetValue("UseDetails"); set => SetValue("UseDetails", value); }
    }

    public partial class PriceModifier : Sage.ObjectStore.MetaDataObject
    {
        public PriceModifier(params object[] args) : base(args) { }
        public dynamic PriceModifierID { get => GetValue("PriceModifierID"); set => SetValue("PriceModifierID", value); }
        public dynamic RuleName { get => GetValue("RuleName"); set => SetValue("RuleName", value); }
    }

    public partial class BillingContractFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BillingContractFactory(params object[] args) : base(args) { }
        public static BillingContractFactory Factory { get; } = new BillingContractFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCAnalysisFieldValuesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCAnalysisFieldValuesFactory(params object[] args) : base(args) { }
        public static PCAnalysisFieldValuesFactory Factory { get; } = new PCAnalysisFieldValuesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
        public dynamic FetchWithAnalysisFieldID(params object[] args) => Invoke("FetchWithAnalysisFieldID", args);
    }

    public partial class PCAnalysisFieldsFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCAnalysisFieldsFactory(params object[] args) : base(args) { }
        public static PCAnalysisFieldsFactory Factory { get; } = new PCAnalysisFieldsFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCCostGroupFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCCostGroupFactory(params object[] args) : base(args) { }
        public static PCCostGroupFactory Factory { get; } = new PCCostGroupFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
        public dynamic FetchWithCode(params object[] args) => Invoke("FetchWithCode", args);
    }

    public partial class PCProjectCostAdjustmentFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectCostAdjustmentFactory(params object[] args) : base(args) { }
        public static PCProjectCostAdjustmentFactory Factory { get; } = new PCProjectCostAdjustmentFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectCostGroupFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectCostGroupFactory(params object[] args) : base(args) { }
        public static PCProjectCostGroupFactory Factory { get; } = new PCProjectCostGroupFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectCostItemFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectCostItemFactory(params object[] args) : base(args) { }
        public static PCProjectCostItemFactory Factory { get; } = new PCProjectCostItemFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class PCProjectLevelsFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectLevelsFactory(params object[] args) : base(args) { }
        public static PCProjectLevelsFactory Factory { get; } = new PCProjectLevelsFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectPurchaseCreditNoteAnalysisCoordinatorFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectPurchaseCreditNoteAnalysisCoordinatorFactory(params object[] args) : base(args) { }
        public static PCProjectPurchaseCreditNoteAnalysisCoordinatorFactory Factory { get; } = new PCProjectPurchaseCreditNoteAnalysisCoordinatorFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectRevenueAdjustmentFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectRevenueAdjustmentFactory(params object[] args) : base(args) { }
        public static PCProjectRevenueAdjustmentFactory Factory { get; } = new PCProjectRevenueAdjustmentFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectSalesCreditNoteAnalysisCoordinatorFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectSalesCreditNoteAnalysisCoordinatorFactory(params object[] args) : base(args) { }
        public static PCProjectSalesCreditNoteAnalysisCoordinatorFactory Factory { get; } = new PCProjectSalesCreditNoteAnalysisCoordinatorFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectSalesInvoiceAnalysisCoordinatorFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectSalesInvoiceAnalysisCoordinatorFactory(params object[] args) : base(args) { }
        public static PCProjectSalesInvoiceAnalysisCoordinatorFactory Factory { get; } = new PCProjectSalesInvoiceAnalysisCoordinatorFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectTreeFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectTreeFactory(params object[] args) : base(args) { }
        public static PCProjectTreeFactory Factory { get; } = new PCProjectTreeFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCSettingFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCSettingFactory(params object[] args) : base(args) { }
        public static PCSettingFactory Factory { get; } = new PCSettingFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class PCTimeMaterialsPriceRulesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCTimeMaterialsPriceRulesFactory(params object[] args) : base(args) { }
        public static PCTimeMaterialsPriceRulesFactory Factory { get; } = new PCTimeMaterialsPriceRulesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCUnitOfMeasuresFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCUnitOfMeasuresFactory(params object[] args) : base(args) { }
        public static PCUnitOfMeasuresFactory Factory { get; } = new PCUnitOfMeasuresFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class ProjectHierarchyTreeCoordinatorFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public ProjectHierarchyTreeCoordinatorFactory(params object[] args) : base(args) { }
        public static ProjectHierarchyTreeCoordinatorFactory Factory { get; } = new ProjectHierarchyTreeCoordinatorFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public enum CostRevenueAnalysisEnum
    {
        CostsRevenuesNotBilled,
    }

    public enum PCAnalysisFieldTypeEnum
    {
        CustomerAccount,
        Date,
        Numeric,
        StockItem,
        SupplierAccount,
        Text,
        YesNo,
    }

    public enum PCProjectItemTypeEnum
    {
        CostGroup,
        CostItem,
    }

    public enum ProjectEnquiryGroupingEnum
    {
        Project,
    }

    public partial class PCAnalysisFieldValues : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.ProjectCosting.PCAnalysisFieldValue>
    {
        public PCAnalysisFieldValues(params object[] args) : base(args) { }
    }

    public partial class PCCostRevenueSummaryViews : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.ProjectCosting.PCCostRevenueSummaryView>
    {
        public PCCostRevenueSummaryViews(params object[] args) : base(args) { }
        public static dynamic CreateNew(params object[] args) => InvokeStatic(typeof(PCCostRevenueSummaryViews), "CreateNew", args);
    }

    public partial class PCProjectLevels : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.ProjectCosting.PCProjectLevel>
    {
        public PCProjectLevels(params object[] args) : base(args) { }
    }

    public partial interface IPCAnalysisFieldCollection : System.Collections.IEnumerable
    {
    }
}
