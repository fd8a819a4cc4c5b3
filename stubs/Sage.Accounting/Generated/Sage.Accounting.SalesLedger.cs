// Stand-in for Sage 200's Sage.Accounting.SalesLedger namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.SalesLedger
{
    public partial class CustomerAccount : Sage.ObjectStore.MetaDataObject
    {
        public CustomerAccount(params object[] args) : base(args) { }
        public dynamic Currency { get => GetValue("Currency"); set => SetValue("Currency", value); }
    }

    public partial class CustomerAddress : Sage.ObjectStore.MetaDataObject
    {
        public CustomerAddress(params object[] args) : base(args) { }
        public dynamic AddressLine1 { get => GetValue("AddressLine1"); set => SetValue("AddressLine1", value); }
        public dynamic AddressLine2 { get => GetValue("AddressLine2"); set => SetValue("AddressLine2", value); }
        public dynamic AddressLine3 { get => GetValue("AddressLine3"); set => SetValue("AddressLine3", value); }
        public dynamic AddressLine4 { get => GetValue("AddressLine4"); set => SetValue("AddressLine4", value); }
        public dynamic City { get => GetValue("City"); set => SetValue("City", value); }
        public dynamic County { get => GetValue("County"); set => SetValue("County", value); }
        public dynamic PostCode { get => GetValue("PostCode"); set => SetValue("PostCode", value); }
        public dynamic Country { get => GetValue("Country"); set => SetValue("Country", value); }
        public dynamic ContactName { get => GetValue("ContactName"); set => SetValue("ContactName", value); }
    }

    public partial class CustomerCreditInfo : Sage.ObjectStore.MetaDataObject
    {
        public CustomerCreditInfo(params object[] args) : base(args) { }
    }

    public partial class CustomerCreditTerms : Sage.ObjectStore.MetaDataObject
    {
        public CustomerCreditTerms(params object[] args) : base(args) { }
        public dynamic SetTraderCreditMemoNote(params object[] args) => Invoke("SetTraderCreditMemoNote", args);
    }

    public partial class CustomerDocumentTerms : Sage.ObjectStore.MetaDataObject
    {
        public CustomerDocumentTerms(params object[] args) : base(args) { }
    }

    public partial class CustomerStatementSettings : Sage.ObjectStore.MetaDataObject
    {
        public CustomerStatementSettings(params object[] args) : base(args) { }
    }

    public partial class Customer : Sage.ObjectStore.MetaDataObject, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public Customer(params object[] args) : base(args) { }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
        public string Name { get => (string)GetValue("Name"); set => SetValue("Name", value); }
        public Sage.Accounting.SalesLedger.CustomerAddress MainAddress { get => (Sage.Accounting.SalesLedger.CustomerAddress)GetValue("MainAddress", typeof(Sage.Accounting.SalesLedger.CustomerAddress)); set => SetValue("MainAddress", value); }
        public Sage.Accounting.SalesLedger.CustomerAccount CustomerAccount { get => (Sage.Accounting.SalesLedger.CustomerAccount)GetValue("CustomerAccount", typeof(Sage.Accounting.SalesLedger.CustomerAccount)); set => SetValue("CustomerAccount", value); }
        public Sage.Accounting.SalesLedger.CustomerCreditTerms CreditInfo { get => (Sage.Accounting.SalesLedger.CustomerCreditTerms)GetValue("CreditInfo", typeof(Sage.Accounting.SalesLedger.CustomerCreditTerms)); set => SetValue("CreditInfo", value); }
        public Sage.Accounting.SalesLedger.CustomerCreditInfo CustomerCreditInfo { get => (Sage.Accounting.SalesLedger.CustomerCreditInfo)GetValue("CustomerCreditInfo", typeof(Sage.Accounting.SalesLedger.CustomerCreditInfo)); set => SetValue("CustomerCreditInfo", value); }
        public dynamic FinanceCharge { get => GetValue("FinanceCharge"); set => SetValue("FinanceCharge", value); }
        public Sage.Accounting.SalesLedger.CustomerStatementSettings CustomerStatementSettings { get => (Sage.Accounting.SalesLedger.CustomerStatementSettings)GetValue("CustomerStatementSettings", typeof(Sage.Accounting.SalesLedger.CustomerStatementSettings)); set => SetValue("CustomerStatementSettings", value); }
        public Sage.Accounting.SalesLedger.CustomerDocumentTerms CustomerDocumentTerms { get => (Sage.Accounting.SalesLedger.CustomerDocumentTerms)GetValue("CustomerDocumentTerms", typeof(Sage.Accounting.SalesLedger.CustomerDocumentTerms)); set => SetValue("CustomerDocumentTerms", value); }
        public dynamic OfficeType { get => GetValue("OfficeType"); set => SetValue("OfficeType", value); }
        public string Reference { get => (string)GetValue("Reference"); set => SetValue("Reference", value); }
        public Sage.Accounting.PriceBook.CustomerContact DefaultContact { get => (Sage.Accounting.PriceBook.CustomerContact)GetValue("DefaultContact", typeof(Sage.Accounting.PriceBook.CustomerContact)); set => SetValue("DefaultContact", value); }
        public dynamic DocumentTypes { get => GetValue("DocumentTypes"); set => SetValue("DocumentTypes", value); }
        public dynamic DefaultTaxCode { get => GetValue("DefaultTaxCode"); set => SetValue("DefaultTaxCode", value); }
        public dynamic SetAnalysisValueByPropertyName(params object[] args) => Invoke("SetAnalysisValueByPropertyName", args);
    }

    public partial class CustomersFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public CustomersFactory(params object[] args) : base(args) { }
        public static CustomersFactory Factory { get; } = new CustomersFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class Customers : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SalesLedger.Customer>
    {
        public Customers(params object[] args) : base(args) { }
    }

    public partial class SOPPaymentMethod : Sage.ObjectStore.MetaDataObject
    {
        public SOPPaymentMethod(params object[] args) : base(args) { }
    }

    public partial class SOPPaymentMethods : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SalesLedger.SOPPaymentMethod>
    {
        public SOPPaymentMethods(params object[] args) : base(args) { }
    }
}
