// Stand-in for Sage 200's Sage.Accounting.Stock namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Stock
{
    public partial interface ITraceableItems : System.Collections.IEnumerable
    {
    }

    public partial class LocationMovementTransfer : Sage.ObjectStore.MetaDataObject
    {
        /// <summary>
        /// As elsewhere in these stubs, the constructor takes any arguments and passes them on
        /// unchecked, where the library's constructors have fixed parameters.
        /// </summary>
        public LocationMovementTransfer(params object[] args) : base(args) { }
        public dynamic TraceableAdjustment { get => GetValue("TraceableAdjustment"); set => SetValue("TraceableAdjustment", value); }
        public dynamic StockItem { get => GetValue("StockItem"); set => SetValue("StockItem", value); }
        /// <summary>
        /// Post and the other methods in this file take any arguments and send them to Invoke by
        /// name. Calls that compile against this stub may not match a real overload in the library.
        /// </summary>
        public dynamic Post(params object[] args) => Invoke("Post", args);
    }

    public partial class PersistentUnit : Sage.ObjectStore.MetaDataObject
    {
        public PersistentUnit(params object[] args) : base(args) { }
        public dynamic Unit { get => GetValue("Unit"); set => SetValue("Unit", value); }
    }

    public partial class ProductGroupBatchAttribute : Sage.ObjectStore.MetaDataObject
    {
        public ProductGroupBatchAttribute(params object[] args) : base(args) { }
        public dynamic IsInUse { get => GetValue("IsInUse"); set => SetValue("IsInUse", value); }
        public dynamic Title { get => GetValue("Title"); set => SetValue("Title", value); }
    }

    public partial class ProductGroupBatchAttributes : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.ProductGroupBatchAttribute>
    {
        public ProductGroupBatchAttributes(params object[] args) : base(args) { }
    }

    public partial class ProductGroup : Sage.ObjectStore.MetaDataObject
    {
        public ProductGroup(params object[] args) : base(args) { }
        public dynamic Discounts { get => GetValue("Discounts"); set => SetValue("Discounts", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
    }

    public partial class ProductGroups : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.ProductGroup>
    {
        public ProductGroups(params object[] args) : base(args) { }
    }

    public partial class STKTraceItemBatchAttributeCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public STKTraceItemBatchAttributeCoordinator(params object[] args) : base(args) { }
        public dynamic STKTraceItemBatchAttributes { get => GetValue("STKTraceItemBatchAttributes"); set => SetValue("STKTraceItemBatchAttributes", value); }
    }

    public partial class StockItemUnit : Sage.ObjectStore.MetaDataObject
    {
        public StockItemUnit(params object[] args) : base(args) { }
        public dynamic Unit { get => GetValue("Unit"); set => SetValue("Unit", value); }
        public dynamic TheStockItemUnitUOMType { get => GetValue("TheStockItemUnitUOMType"); set => SetValue("TheStockItemUnitUOMType", value); }
        public dynamic Item { get => GetValue("Item"); set => SetValue("Item", value); }
    }

    public partial class StockItemUnits : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.StockItemUnit>
    {
        public StockItemUnits(params object[] args) : base(args) { }
    }

    public partial class StockItem : Sage.ObjectStore.MetaDataObject, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public StockItem(params object[] args) : base(args) { }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
        public dynamic StockItemNominalCodes { get => GetValue("StockItemNominalCodes"); set => SetValue("StockItemNominalCodes", value); }
        public dynamic BaseUnitOfMeasure { get => GetValue("BaseUnitOfMeasure"); set => SetValue("BaseUnitOfMeasure", value); }
        public dynamic ProductGroup { get => GetValue("ProductGroup"); set => SetValue("ProductGroup", value); }
        public dynamic StockUnitOfMeasure { get => GetValue("StockUnitOfMeasure"); set => SetValue("StockUnitOfMeasure", value); }
        public dynamic Warehouses { get => GetValue("Warehouses"); set => SetValue("Warehouses", value); }
        public dynamic AddWarehouse(params object[] args) => Invoke("AddWarehouse", args);
        public dynamic Suppliers { get => GetValue("Suppliers"); set => SetValue("Suppliers", value); }
        public dynamic Units { get => GetValue("Units"); set => SetValue("Units", value); }
        public dynamic UnitUoMTypes { get => GetValue("UnitUoMTypes"); set => SetValue("UnitUoMTypes", value); }
        public dynamic AlternativeItems { get => GetValue("AlternativeItems"); set => SetValue("AlternativeItems", value); }
        public dynamic UsesUseByDate { get => GetValue("UsesUseByDate"); set => SetValue("UsesUseByDate", value); }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
        public dynamic StockItemPrices { get => GetValue("StockItemPrices"); set => SetValue("StockItemPrices", value); }
        public dynamic Item { get => GetValue("Item"); set => SetValue("Item", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
        public dynamic ItemType { get => GetValue("ItemType"); set => SetValue("ItemType", value); }
        public dynamic CostPriceDecimalPlaces { get => GetValue("CostPriceDecimalPlaces"); set => SetValue("CostPriceDecimalPlaces", value); }
        public dynamic QuantityDecimalPlaces { get => GetValue("QuantityDecimalPlaces"); set => SetValue("QuantityDecimalPlaces", value); }
    }

    public partial class StockItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.StockItem>
    {
        public StockItems(params object[] args) : base(args) { }
    }

    public partial class StockSettings : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.StockSetting>
    {
        public StockSettings(params object[] args) : base(args) { }
    }

    public partial class TraceableAdjustmentItem : Sage.Accounting.Stock.TraceableSOPDespatchView
    {
        public TraceableAdjustmentItem(params object[] args) : base(args) { }
        public dynamic IdentificationNo { get => GetValue("IdentificationNo"); set => SetValue("IdentificationNo", value); }
        public dynamic SellByDate { get => GetValue("SellByDate"); set => SetValue("SellByDate", value); }
        public dynamic IsSelected { get => GetValue("IsSelected"); set => SetValue("IsSelected", value); }
        public dynamic AvailableQuantity { get => GetValue("AvailableQuantity"); set => SetValue("AvailableQuantity", value); }
        public dynamic Quantity { get => GetValue("Quantity"); set => SetValue("Quantity", value); }
        public dynamic TraceableItemObject { get => GetValue("TraceableItemObject"); set => SetValue("TraceableItemObject", value); }
        public dynamic AddGoodsInItem(params object[] args) => Invoke("AddGoodsInItem", args);
        public dynamic TraceableAdjustment { get => GetValue("TraceableAdjustment"); set => SetValue("TraceableAdjustment", value); }
        public dynamic BinName { get => GetValue("BinName"); set => SetValue("BinName", value); }
    }

    public partial class TraceableAdjustmentItems : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.TraceableAdjustmentItem>, Sage.Accounting.Stock.ITraceableItems
    {
        public TraceableAdjustmentItems(params object[] args) : base(args) { }
    }

    public partial class TraceableAdjustment : Sage.ObjectStore.MetaDataObject
    {
        public TraceableAdjustment(params object[] args) : base(args) { }
        public dynamic Populate(params object[] args) => Invoke("Populate", args);
        public dynamic AutoSelect(params object[] args) => Invoke("AutoSelect", args);
        public dynamic AdjustmentItems { get => GetValue("AdjustmentItems"); set => SetValue("AdjustmentItems", value); }
        public dynamic Confirm(params object[] args) => Invoke("Confirm", args);
    }

    public partial class TraceableGoodsOutAdjustment : Sage.Accounting.Stock.TraceableAdjustment
    {
        public TraceableGoodsOutAdjustment(params object[] args) : base(args) { }
        public dynamic AdjustmentItems { get => GetValue("AdjustmentItems"); set => SetValue("AdjustmentItems", value); }
    }

    public partial class TraceableSOPDespatchView : Sage.ObjectStore.MetaDataObject
    {
        public TraceableSOPDespatchView(params object[] args) : base(args) { }
    }

    public partial class TraceableSOPDespatchViews : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.TraceableSOPDespatchView>
    {
        public TraceableSOPDespatchViews(params object[] args) : base(args) { }
    }

    public partial class TraceableSOPGoodsOutAtDespatchAdjustment : Sage.ObjectStore.MetaDataObject
    {
        public TraceableSOPGoodsOutAtDespatchAdjustment(params object[] args) : base(args) { }
        public dynamic Populate(params object[] args) => Invoke("Populate", args);
        public dynamic AutoSelect(params object[] args) => Invoke("AutoSelect", args);
        public dynamic Confirm(params object[] args) => Invoke("Confirm", args);
    }

    /// <summary>
    /// The stub lists many spellings of the same few traceable kinds so that whatever name the
    /// connectors use will compile. Most of these names are not members of the library's enum, and
    /// their numeric values here follow only this list's order.
    /// </summary>
    public enum TraceableTypeEnum
    {
        Serial,
        Batch,
        NotSet,
        Nontraceable,
        BatchSerial,
        BestBefore,
        SerialNo,
        BatchNo,
        NotTraceable,
        TraceableTypeNone,
        TraceableTypeSerial,
        TraceableTypeBatch,
        None,
        BatchNumber,
        NonTraceable,
        SerialNumber,
        TraceableBatch,
        TraceableSerial,
    }

    public partial class Unit : Sage.Accounting.Stock.PersistentUnit
    {
        public Unit(params object[] args) : base(args) { }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
    }

    public partial class Units : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.Unit>
    {
        public Units(params object[] args) : base(args) { }
    }

    public partial class WarehouseItem : Sage.ObjectStore.MetaDataObject
    {
        public WarehouseItem(params object[] args) : base(args) { }
        public dynamic Warehouse { get => GetValue("Warehouse"); set => SetValue("Warehouse", value); }
    }

    public partial class Warehouse : Sage.ObjectStore.MetaDataObject
    {
        public Warehouse(params object[] args) : base(args) { }
    }

    public partial class Warehouses : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.Warehouse>
    {
        public Warehouses(params object[] args) : base(args) { }
    }

    public partial class WriteOffCategories : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.WriteOffCategory>
    {
        public WriteOffCategories(params object[] args) : base(args) { }
    }

    public partial class WriteOffCategory : Sage.ObjectStore.MetaDataObject
    {
        public WriteOffCategory(params object[] args) : base(args) { }
    }

    public partial class StockMovementActivity : Sage.ObjectStore.MetaDataObject, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public StockMovementActivity(params object[] args) : base(args) { }
        public dynamic StockItem { get => GetValue("StockItem"); set => SetValue("StockItem", value); }
        public dynamic TraceableAdjustment { get => GetValue("TraceableAdjustment"); set => SetValue("TraceableAdjustment", value); }
        public dynamic Quantity { get => GetValue("Quantity"); set => SetValue("Quantity", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
        public dynamic DiscardChanges(params object[] args) => Invoke("DiscardChanges", args);
    }

    public partial class BinItem : Sage.ObjectStore.MetaDataObject
    {
        public BinItem(params object[] args) : base(args) { }
    }

    public partial class TraceableGoodsInAdjustment : Sage.Accounting.Stock.TraceableAdjustment
    {
        public TraceableGoodsInAdjustment(params object[] args) : base(args) { }
        public dynamic AdjustmentItems { get => GetValue("AdjustmentItems"); set => SetValue("AdjustmentItems", value); }
        public dynamic AutoGenerateNumbers(params object[] args) => Invoke("AutoGenerateNumbers", args);
    }

    public partial class TraceablePOPGoodsInAdjustment : Sage.ObjectStore.MetaDataObject
    {
        public TraceablePOPGoodsInAdjustment(params object[] args) : base(args) { }
        public dynamic AutoGenerateNumbers(params object[] args) => Invoke("AutoGenerateNumbers", args);
        public dynamic Confirm(params object[] args) => Invoke("Confirm", args);
        public dynamic Populate(params object[] args) => Invoke("Populate", args);
    }

    public partial class StockDiscoveryGoodsInMovementActivity : Sage.Accounting.Stock.StockMovementActivity
    {
        public StockDiscoveryGoodsInMovementActivity(params object[] args) : base(args) { }
    }

    public partial class StockSetting : Sage.ObjectStore.MetaDataObject
    {
        public StockSetting(params object[] args) : base(args) { }
        public dynamic UseMultipleLocations { get => GetValue("UseMultipleLocations"); set => SetValue("UseMultipleLocations", value); }
        public dynamic UseSearchCategories { get => GetValue("UseSearchCategories"); set => SetValue("UseSearchCategories", value); }
        public dynamic AllocateIndividualItems { get => GetValue("AllocateIndividualItems"); set => SetValue("AllocateIndividualItems", value); }
    }

    public partial class StockWriteOffMovementActivity : Sage.Accounting.Stock.StockMovementActivity
    {
        public StockWriteOffMovementActivity(params object[] args) : base(args) { }
    }

    public partial class STKTraceItemBatchAttribute : Sage.ObjectStore.MetaDataObject
    {
        public STKTraceItemBatchAttribute(params object[] args) : base(args) { }
        public dynamic Title { get => GetValue("Title"); set => SetValue("Title", value); }
        public dynamic Value { get => GetValue("Value"); set => SetValue("Value", value); }
    }

    public partial class PersistentTraceableItem : Sage.ObjectStore.MetaDataObject
    {
        public PersistentTraceableItem(params object[] args) : base(args) { }
        public dynamic TraceableItem { get => GetValue("TraceableItem"); set => SetValue("TraceableItem", value); }
    }

    public partial class TraceableItem : Sage.Accounting.Stock.PersistentTraceableItem
    {
        public TraceableItem(params object[] args) : base(args) { }
        public dynamic DetailTracking { get => GetValue("DetailTracking"); set => SetValue("DetailTracking", value); }
        public dynamic IdentificationNo { get => GetValue("IdentificationNo"); set => SetValue("IdentificationNo", value); }
        public dynamic StockItem { get => GetValue("StockItem"); set => SetValue("StockItem", value); }
    }

    public enum StockItemTraceableType
    {
        None,
    }
}
