// Stand-in for Sage 200's Sage.Accounting.SystemManager namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.SystemManager
{
    public partial class CurrencyCoordinator : Sage.ObjectStore.MetaDataObject
    {
        public CurrencyCoordinator(params object[] args) : base(args) { }
        public dynamic CalculateCurrencyRates(params object[] args) => Invoke("CalculateCurrencyRates", args);
    }

    public partial class FactorHouse : Sage.ObjectStore.MetaDataObject
    {
        public FactorHouse(params object[] args) : base(args) { }
    }

    public partial class FactorHousesFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public FactorHousesFactory(params object[] args) : base(args) { }
        public static FactorHousesFactory Factory { get; } = new FactorHousesFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class FactorHouses : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SystemManager.FactorHouse>
    {
        public FactorHouses(params object[] args) : base(args) { }
    }

    public partial class FinancialCurrencyFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public FinancialCurrencyFactory(params object[] args) : base(args) { }
        public static FinancialCurrencyFactory Factory { get; } = new FinancialCurrencyFactory();
        public dynamic GetBaseCurrency(params object[] args) => Invoke("GetBaseCurrency", args);
        public dynamic FetchByISOCode(params object[] args) => Invoke("FetchByISOCode", args);
    }

    public partial class PaymentGroup : Sage.ObjectStore.MetaDataObject
    {
        public PaymentGroup(params object[] args) : base(args) { }
    }

    public partial class PaymentGroupsFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PaymentGroupsFactory(params object[] args) : base(args) { }
        public static PaymentGroupsFactory Factory { get; } = new PaymentGroupsFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class PaymentGroups : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SystemManager.PaymentGroup>
    {
        public PaymentGroups(params object[] args) : base(args) { }
    }

    public partial class PurchaseLedgerFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public PurchaseLedgerFactory(params object[] args) : base(args) { }
        public static PurchaseLedgerFactory Factory { get; } = new PurchaseLedgerFactory();
        public dynamic Fetch(params object[] args) => Invoke("Fetch", args);
    }

    public partial class PurchaseLedger : Sage.Accounting.TradeLedger.TradeLedger
    {
        public PurchaseLedger(params object[] args) : base(args) { }
        public dynamic GenerateAccountReference { get => GetValue("GenerateAccountReference"); set => SetValue("GenerateAccountReference", value); }
    }

    public partial class SYSCreditBureau : Sage.ObjectStore.MetaDataObject
    {
        public SYSCreditBureau(params object[] args) : base(args) { }
    }

    public partial class SYSCreditBureausFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SYSCreditBureausFactory(params object[] args) : base(args) { }
        public static SYSCreditBureausFactory Factory { get; } = new SYSCreditBureausFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class SYSCreditBureaus : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SystemManager.SYSCreditBureau>
    {
        public SYSCreditBureaus(params object[] args) : base(args) { }
    }

    public partial class SYSCreditPosition : Sage.ObjectStore.MetaDataObject
    {
        public SYSCreditPosition(params object[] args) : base(args) { }
    }

    public partial class SYSCreditPositionsFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SYSCreditPositionsFactory(params object[] args) : base(args) { }
        public static SYSCreditPositionsFactory Factory { get; } = new SYSCreditPositionsFactory();
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class SYSCreditPositions : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SystemManager.SYSCreditPosition>
    {
        public SYSCreditPositions(params object[] args) : base(args) { }
    }

    public partial class SalutationFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public SalutationFactory(params object[] args) : base(args) { }
        public static SalutationFactory Factory { get; } = new SalutationFactory();
        public dynamic FetchWithSalutationCode(params object[] args) => Invoke("FetchWithSalutationCode", args);
        public dynamic CreateNew(params object[] args) => Invoke("CreateNew", args);
    }

    public partial class Salutation : Sage.ObjectStore.MetaDataObject
    {
        public Salutation(params object[] args) : base(args) { }
        public dynamic Code { get => GetValue("Code"); set => SetValue("Code", value); }
        public dynamic Description { get => GetValue("Description"); set => SetValue("Description", value); }
        public dynamic IsDefault { get => GetValue("IsDefault"); set => SetValue("IsDefault", value); }
    }

    public partial class SupplierBank : Sage.ObjectStore.MetaDataObject
    {
        public SupplierBank(params object[] args) : base(args) { }
    }

    public partial class SupplierContact : Sage.ObjectStore.MetaDataObject
    {
        public SupplierContact(params object[] args) : base(args) { }
        public dynamic DefaultTelephone { get => GetValue("DefaultTelephone"); set => SetValue("DefaultTelephone", value); }
        public dynamic DefaultFax { get => GetValue("DefaultFax"); set => SetValue("DefaultFax", value); }
        public dynamic DefaultMobile { get => GetValue("DefaultMobile"); set => SetValue("DefaultMobile", value); }
        public dynamic DefaultEmail { get => GetValue("DefaultEmail"); set => SetValue("DefaultEmail", value); }
        public dynamic DefaultWebsite { get => GetValue("DefaultWebsite"); set => SetValue("DefaultWebsite", value); }
    }
}
