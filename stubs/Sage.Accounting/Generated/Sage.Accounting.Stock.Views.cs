// Stand-in for Sage 200's Sage.Accounting.Stock.Views namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Stock.Views
{
    public partial class BinItemWarehouseView : Sage.ObjectStore.MetaDataObject
    {
        public BinItemWarehouseView(params object[] args) : base(args) { }
        public dynamic BinItem { get => GetValue("BinItem"); set => SetValue("BinItem", value); }
    }

    public partial class BinItemWarehouseViews : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.Views.BinItemWarehouseView>
    {
        public BinItemWarehouseViews(params object[] args) : base(args) { }
    }

    public partial class WarehouseStockItemView : Sage.ObjectStore.MetaDataObject
    {
        public WarehouseStockItemView(params object[] args) : base(args) { }
        public dynamic WarehouseItem { get => GetValue("WarehouseItem"); set => SetValue("WarehouseItem", value); }
    }

    public partial class WarehouseStockItemViews : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Stock.Views.WarehouseStockItemView>
    {
        public WarehouseStockItemViews(params object[] args) : base(args) { }
    }

    public partial class StockItemUnitViews : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.OrderProcessing.StockItemUnitView>
    {
        public StockItemUnitViews(params object[] args) : base(args) { }
    }
}
