// Stand-in for Sage 200's Sage.Accounting.PriceBook namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.PriceBook
{
    public partial class ContactValue : Sage.ObjectStore.MetaDataObject
    {
        /// <summary>
        /// Any argument list compiles against this params constructor, unlike Sage 200, whose
        /// business-object constructors take fixed parameters.
        /// </summary>
        public ContactValue(params object[] args) : base(args) { }
    }

    public partial class CustomerContact : Sage.ObjectStore.MetaDataObject
    {
        public CustomerContact(params object[] args) : base(args) { }
        public Sage.Accounting.PriceBook.ContactValue DefaultTelephone { get => (Sage.Accounting.PriceBook.ContactValue)GetValue("DefaultTelephone", typeof(Sage.Accounting.PriceBook.ContactValue)); set => SetValue("DefaultTelephone", value); }
        public Sage.Accounting.PriceBook.ContactValue DefaultFax { get => (Sage.Accounting.PriceBook.ContactValue)GetValue("DefaultFax", typeof(Sage.Accounting.PriceBook.ContactValue)); set => SetValue("DefaultFax", value); }
        public Sage.Accounting.PriceBook.ContactValue DefaultMobile { get => (Sage.Accounting.PriceBook.ContactValue)GetValue("DefaultMobile", typeof(Sage.Accounting.PriceBook.ContactValue)); set => SetValue("DefaultMobile", value); }
        public Sage.Accounting.PriceBook.ContactValue DefaultEmail { get => (Sage.Accounting.PriceBook.ContactValue)GetValue("DefaultEmail", typeof(Sage.Accounting.PriceBook.ContactValue)); set => SetValue("DefaultEmail", value); }
        public Sage.Accounting.PriceBook.ContactValue DefaultWebsite { get => (Sage.Accounting.PriceBook.ContactValue)GetValue("DefaultWebsite", typeof(Sage.Accounting.PriceBook.ContactValue)); set => SetValue("DefaultWebsite", value); }
    }

    public partial class CustomerDiscountGroup : Sage.ObjectStore.MetaDataObject
    {
        public CustomerDiscountGroup(params object[] args) : base(args) { }
        /// <summary>
        /// These members are typed dynamic, so a wrong value type, or a member used on the result,
        /// is caught only at run time. Sage 200 declares them with fixed types that the compiler
        /// checks.
        /// </summary>
        public dynamic Customers { get => GetValue("Customers"); set => SetValue("Customers", value); }
        public dynamic StockItemDiscounts { get => GetValue("StockItemDiscounts"); set => SetValue("StockItemDiscounts", value); }
        public dynamic Description { get => GetValue("Description"); set => SetValue("Description", value); }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
    }

    public partial class CustomerDiscountGroups : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.CustomerDiscountGroup>
    {
        public CustomerDiscountGroups(params object[] args) : base(args) { }
    }

    public enum DiscountOrSurchargeTypeEnum
    {
        None,
    }

    public enum DiscountTypeEnum
    {
        StockItemUnitNetCostPriceForCurrency,
        StockItemUnitNetSalePriceForCurrency,
        BY_DISCOUNT_VALUE,
        BY_PERCENTAGE_MARGIN,
    }

    public enum DocumentTypeEnum
    {
        Invoice,
        SalesCreditNote,
        Credit,
    }

    public enum EnumHeadOfficeStatus
    {
        SubOffice,
        HeadOffice,
    }

    public partial class FinanceCharge : Sage.ObjectStore.MetaDataObject
    {
        public FinanceCharge(params object[] args) : base(args) { }
    }

    public partial class FinanceCharges : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.FinanceCharge>
    {
        public FinanceCharges(params object[] args) : base(args) { }
    }

    public partial class OrderValueDiscount : Sage.ObjectStore.MetaDataObject
    {
        public OrderValueDiscount(params object[] args) : base(args) { }
    }

    public partial class OrderValueDiscounts : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.OrderValueDiscount>
    {
        public OrderValueDiscounts(params object[] args) : base(args) { }
    }

    public partial class PersistentPriceBand : Sage.ObjectStore.MetaDataObject
    {
        public PersistentPriceBand(params object[] args) : base(args) { }
        public dynamic PriceBand { get => GetValue("PriceBand"); set => SetValue("PriceBand", value); }
    }

    public partial class PriceBand : Sage.Accounting.PriceBook.PersistentPriceBand
    {
        public PriceBand(params object[] args) : base(args) { }
    }

    public partial class PriceBands : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.PriceBand>
    {
        public PriceBands(params object[] args) : base(args) { }
    }

    public partial class ProductGroupDiscount : Sage.ObjectStore.MetaDataObject
    {
        public ProductGroupDiscount(params object[] args) : base(args) { }
        public dynamic FlatRateUsed { get => GetValue("FlatRateUsed"); set => SetValue("FlatRateUsed", value); }
        public dynamic ProductGroup { get => GetValue("ProductGroup"); set => SetValue("ProductGroup", value); }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
        public dynamic AddCustomerGroup(params object[] args) => Invoke("AddCustomerGroup", args);
        public dynamic FlatRateValue { get => GetValue("FlatRateValue"); set => SetValue("FlatRateValue", value); }
    }

    public partial class ProductGroupDiscounts : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.ProductGroupDiscount>
    {
        public ProductGroupDiscounts(params object[] args) : base(args) { }
    }

    public partial class ProductGroupQtyDiscBreak : Sage.ObjectStore.MetaDataObject
    {
        public ProductGroupQtyDiscBreak(params object[] args) : base(args) { }
        public dynamic ProductGroupDiscount { get => GetValue("ProductGroupDiscount"); set => SetValue("ProductGroupDiscount", value); }
        public dynamic QuantityMoreThan { get => GetValue("QuantityMoreThan"); set => SetValue("QuantityMoreThan", value); }
        public dynamic DiscountValue { get => GetValue("DiscountValue"); set => SetValue("DiscountValue", value); }
        public dynamic DiscountOrSurchargeType { get => GetValue("DiscountOrSurchargeType"); set => SetValue("DiscountOrSurchargeType", value); }
    }

    public partial class ProductGroupQtyDiscBreaks : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.ProductGroupQtyDiscBreak>
    {
        public ProductGroupQtyDiscBreaks(params object[] args) : base(args) { }
    }

    public partial class StockItemDiscount : Sage.ObjectStore.MetaDataObject
    {
        public StockItemDiscount(params object[] args) : base(args) { }
        public dynamic FlatRateUsed { get => GetValue("FlatRateUsed"); set => SetValue("FlatRateUsed", value); }
        public dynamic FlatRateValue { get => GetValue("FlatRateValue"); set => SetValue("FlatRateValue", value); }
        public dynamic DiscountType { get => GetValue("DiscountType"); set => SetValue("DiscountType", value); }
        public dynamic Currency { get => GetValue("Currency"); set => SetValue("Currency", value); }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
        public dynamic QuantityBreaks { get => GetValue("QuantityBreaks"); set => SetValue("QuantityBreaks", value); }
        public dynamic StockItemUnitDbKey { get => GetValue("StockItemUnitDbKey"); set => SetValue("StockItemUnitDbKey", value); }
        public dynamic StockItemUnit { get => GetValue("StockItemUnit"); set => SetValue("StockItemUnit", value); }
        public dynamic AddCustomerGroup(params object[] args) => Invoke("AddCustomerGroup", args);
        public static dynamic Name => InvokeStatic(typeof(StockItemDiscount), "Name", new object[0]);
        public static dynamic StockItem => InvokeStatic(typeof(StockItemDiscount), "StockItem", new object[0]);
    }

    public partial class StockItemDiscounts : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.StockItemDiscount>
    {
        public StockItemDiscounts(params object[] args) : base(args) { }
    }

    public partial class StockItemPrice : Sage.ObjectStore.MetaDataObject
    {
        public StockItemPrice(params object[] args) : base(args) { }
        public dynamic UseStandard { get => GetValue("UseStandard"); set => SetValue("UseStandard", value); }
        public dynamic PriceBand { get => GetValue("PriceBand"); set => SetValue("PriceBand", value); }
    }

    public partial class StockItemPrices : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.StockItemPrice>
    {
        public StockItemPrices(params object[] args) : base(args) { }
    }

    public partial class StockItemQtyDiscBreak : Sage.ObjectStore.MetaDataObject
    {
        public StockItemQtyDiscBreak(params object[] args) : base(args) { }
        public dynamic DiscountOrSurchargeType { get => GetValue("DiscountOrSurchargeType"); set => SetValue("DiscountOrSurchargeType", value); }
    }

    public partial class StockItemQtyDiscBreaks : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.StockItemQtyDiscBreak>
    {
        public StockItemQtyDiscBreaks(params object[] args) : base(args) { }
    }

    public partial class TraderAnalysisHeading : Sage.ObjectStore.MetaDataObject
    {
        public TraderAnalysisHeading(params object[] args) : base(args) { }
    }

    public partial class TraderAnalysisHeadingsFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public TraderAnalysisHeadingsFactory(params object[] args) : base(args) { }
        public static TraderAnalysisHeadingsFactory Factory { get; } = new TraderAnalysisHeadingsFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class TraderAnalysisValue : Sage.ObjectStore.MetaDataObject
    {
        public TraderAnalysisValue(params object[] args) : base(args) { }
    }

    public partial class TraderAnalysisValuesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public TraderAnalysisValuesFactory(params object[] args) : base(args) { }
        public static TraderAnalysisValuesFactory Factory { get; } = new TraderAnalysisValuesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class TraderDocumentType : Sage.ObjectStore.MetaDataObject
    {
        public TraderDocumentType(params object[] args) : base(args) { }
        public dynamic DocumentType { get => GetValue("DocumentType"); set => SetValue("DocumentType", value); }
        public dynamic SYSDocumentLayoutVersionID { get => GetValue("SYSDocumentLayoutVersionID"); set => SetValue("SYSDocumentLayoutVersionID", value); }
    }

    public partial class TraderDocumentTypes : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.TraderDocumentType>
    {
        public TraderDocumentTypes(params object[] args) : base(args) { }
    }

    public partial class PriceBookCustomer : Sage.ObjectStore.MetaDataObject
    {
        public PriceBookCustomer(params object[] args) : base(args) { }
        public dynamic CustomerDiscountGroupDbKey { get => GetValue("CustomerDiscountGroupDbKey"); set => SetValue("CustomerDiscountGroupDbKey", value); }
        public dynamic DeleteCustomerDiscountGroup(params object[] args) => Invoke("DeleteCustomerDiscountGroup", args);
        public dynamic CustomerDiscountGroup { get => GetValue("CustomerDiscountGroup"); set => SetValue("CustomerDiscountGroup", value); }
    }

    public partial class PriceBookCustomers : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.PriceBook.PriceBookCustomer>
    {
        public PriceBookCustomers(params object[] args) : base(args) { }
    }

    public partial class CustomerItemDiscount : Sage.ObjectStore.MetaDataObject
    {
        public CustomerItemDiscount(params object[] args) : base(args) { }
        public static dynamic CustomerDiscountGroup => InvokeStatic(typeof(CustomerItemDiscount), "CustomerDiscountGroup", new object[0]);
        public static dynamic StockItemDiscount => InvokeStatic(typeof(CustomerItemDiscount), "StockItemDiscount", new object[0]);
    }
}
