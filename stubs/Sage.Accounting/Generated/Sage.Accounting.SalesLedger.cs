// Stand-in for Sage 200's Sage.Accounting.SalesLedger namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.SalesLedger
{
    public partial class Customer : Sage.ObjectStore.MetaDataObject, Sage.Accounting.Common.IAnalysisCodedEntity
    {
        public Customer(params object[] args) : base(args) { }
        public dynamic PrimaryKey { get => GetValue("PrimaryKey"); set => SetValue("PrimaryKey", value); }
        public dynamic Name { get => GetValue("Name"); set => SetValue("Name", value); }
        public dynamic MainAddress { get => GetValue("MainAddress"); set => SetValue("MainAddress", value); }
        public dynamic CustomerAccount { get => GetValue("CustomerAccount"); set => SetValue("CustomerAccount", value); }
        public dynamic ValidateCountryCodes(params object[] args) => Invoke("ValidateCountryCodes", args);
        public dynamic CreditInfo { get => GetValue("CreditInfo"); set => SetValue("CreditInfo", value); }
        public dynamic CustomerCreditInfo { get => GetValue("CustomerCreditInfo"); set => SetValue("CustomerCreditInfo", value); }
        public dynamic FinanceCharge { get => GetValue("FinanceCharge"); set => SetValue("FinanceCharge", value); }
        public dynamic CustomerStatementSettings { get => GetValue("CustomerStatementSettings"); set => SetValue("CustomerStatementSettings", value); }
        public dynamic CustomerDocumentTerms { get => GetValue("CustomerDocumentTerms"); set => SetValue("CustomerDocumentTerms", value); }
        public dynamic OfficeType { get => GetValue("OfficeType"); set => SetValue("OfficeType", value); }
        public dynamic Reference { get => GetValue("Reference"); set => SetValue("Reference", value); }
        public dynamic DefaultContact { get => GetValue("DefaultContact"); set => SetValue("DefaultContact", value); }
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
