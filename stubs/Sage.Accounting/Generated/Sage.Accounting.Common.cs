// Stand-in for Sage 200's Sage.Accounting.Common namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Common
{
    public partial class AnalysisCodeMapping : Sage.ObjectStore.MetaDataObject
    {
        public AnalysisCodeMapping(params object[] args) : base(args) { }
        public dynamic AnalysisCode { get => GetValue("AnalysisCode"); set => SetValue("AnalysisCode", value); }
        public dynamic AnalysisCodeDbKey { get => GetValue("AnalysisCodeDbKey"); set => SetValue("AnalysisCodeDbKey", value); }
        public string FriendlyPropertyName { get => (string)GetValue("FriendlyPropertyName"); set => SetValue("FriendlyPropertyName", value); }
        public dynamic PropertyName { get => GetValue("PropertyName"); set => SetValue("PropertyName", value); }
    }

    public partial class ConcurrencyLockKey : Sage.ObjectStore.MetaDataObject
    {
        public ConcurrencyLockKey(params object[] args) : base(args) { }
    }

    public partial class ConcurrencyLock : Sage.ObjectStore.MetaDataObject
    {
        public ConcurrencyLock(params object[] args) : base(args) { }
        public dynamic AddFieldValue(params object[] args) => Invoke("AddFieldValue", args);
    }

    public partial class CountryCode : Sage.ObjectStore.MetaDataObject
    {
        public CountryCode(params object[] args) : base(args) { }
    }

    public partial interface IAnalysisCodedEntity
    {
        dynamic SetAnalysisValueByPropertyName(params object[] args);
    }

    public partial class NominalSpecification : Sage.ObjectStore.MetaDataObject
    {
        public NominalSpecification(params object[] args) : base(args) { }
    }

    public partial class SYSDocumentLayoutVersions : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.SOP.Views.SYSDocumentLayoutVersion>
    {
        public SYSDocumentLayoutVersions(params object[] args) : base(args) { }
    }

    public partial class TaxCode : Sage.ObjectStore.MetaDataObject
    {
        public TaxCode(params object[] args) : base(args) { }
    }

    public partial class AnalysisCodeMappingCollection : Sage.ObjectStore.PersistentObjectCollection<Sage.Accounting.Common.AnalysisCodeMapping>
    {
        public AnalysisCodeMappingCollection(params object[] args) : base(args) { }
    }

    public partial class Instrument : Sage.ObjectStore.MetaDataObject
    {
        public Instrument(params object[] args) : base(args) { }
        public dynamic PostingReference { get => GetValue("PostingReference"); set => SetValue("PostingReference", value); }
        public dynamic CurrencyCoordinator { get => GetValue("CurrencyCoordinator"); set => SetValue("CurrencyCoordinator", value); }
    }

    public partial class Module : Sage.ObjectStore.MetaDataObject
    {
        public Module(params object[] args) : base(args) { }
        public dynamic CreateInstrument(params object[] args) => Invoke("CreateInstrument", args);
    }
}
