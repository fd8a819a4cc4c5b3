// Stand-in for Sage 200's Sage.Accounting.ProjectCosting.Integration namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.ProjectCosting.Integration
{
    public partial class PCProjectCostAnalysisItem : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectCostAnalysisItem(params object[] args) : base(args) { }
        /// <summary>
        /// Each property here is an untyped dynamic value read from and written to the property bag
        /// by name, whereas the Sage 200 class declares typed properties.
        /// </summary>
        public dynamic Project { get => GetValue("Project"); set => SetValue("Project", value); }
        public dynamic ProjectCostItem { get => GetValue("ProjectCostItem"); set => SetValue("ProjectCostItem", value); }
        public dynamic NominalSpecification { get => GetValue("NominalSpecification"); set => SetValue("NominalSpecification", value); }
        public dynamic GoodsValue { get => GetValue("GoodsValue"); set => SetValue("GoodsValue", value); }
    }

    public partial class PCProjectPurchaseInvoiceAnalysisCoordinatorFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PCProjectPurchaseInvoiceAnalysisCoordinatorFactory(params object[] args) : base(args) { }
        public static PCProjectPurchaseInvoiceAnalysisCoordinatorFactory Factory { get; } = new PCProjectPurchaseInvoiceAnalysisCoordinatorFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PCProjectPurchaseInvoiceAnalysisCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public PCProjectPurchaseInvoiceAnalysisCoordinator(params object[] args) : base(args) { }
        public dynamic UseDetails { get => GetValue("UseDetails"); set => SetValue("UseDetails", value); }
        public dynamic TransactionAnalysisHeading { get => GetValue("TransactionAnalysisHeading"); set => SetValue("TransactionAnalysisHeading", value); }
        public dynamic ProjectAnalysisItems { get => GetValue("ProjectAnalysisItems"); set => SetValue("ProjectAnalysisItems", value); }
    }
}
