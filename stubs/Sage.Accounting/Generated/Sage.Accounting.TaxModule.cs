// Stand-in for Sage 200's Sage.Accounting.TaxModule namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.TaxModule
{
    public partial class BanksFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public BanksFactory(params object[] args) : base(args) { }
        public static BanksFactory Factory { get; } = new BanksFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class Banks : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.CashBook.Bank>
    {
        public Banks(params object[] args) : base(args) { }
    }

    public partial class CountryCodesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public CountryCodesFactory(params object[] args) : base(args) { }
        public static CountryCodesFactory Factory { get; } = new CountryCodesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class CountryCodes : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Common.CountryCode>
    {
        public CountryCodes(params object[] args) : base(args) { }
    }

    public partial class CurrencyISOCodeFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public CurrencyISOCodeFactory(params object[] args) : base(args) { }
        public static CurrencyISOCodeFactory Factory { get; } = new CurrencyISOCodeFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class CurrencyISOCode : Sage.ObjectStore.MetaDataObject
    {
        public CurrencyISOCode(params object[] args) : base(args) { }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
    }

    public partial class FinancialCurrency : Sage.ObjectStore.MetaDataObject
    {
        public FinancialCurrency(params object[] args) : base(args) { }
        public Sage.Accounting.TaxModule.CurrencyISOCode CurrencyISOCode { get => (Sage.Accounting.TaxModule.CurrencyISOCode)GetValue("CurrencyISOCode", typeof(Sage.Accounting.TaxModule.CurrencyISOCode)); set => SetValue("CurrencyISOCode", value); }
    }

    public partial class TaxCodeFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public TaxCodeFactory(params object[] args) : base(args) { }
        public static TaxCodeFactory Factory { get; } = new TaxCodeFactory();
        public dynamic FetchTaxCodeWithCode(params object[] args) => Invoke("FetchTaxCodeWithCode", args);
    }

    public partial class TaxCodesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public TaxCodesFactory(params object[] args) : base(args) { }
        public static TaxCodesFactory Factory { get; } = new TaxCodesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class TaxCodes : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Common.TaxCode>
    {
        public TaxCodes(params object[] args) : base(args) { }
    }

    public partial class ValidationSeverity : Sage.ObjectStore.MetaDataObject
    {
        public ValidationSeverity(params object[] args) : base(args) { }
        public static dynamic Warning { get; set; }
        public static dynamic Exception => InvokeStatic(typeof(ValidationSeverity), "Exception", new object[0]);
    }
}
