// Stand-in for Sage 200's Sage.Accounting.Common.Factories namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Common.Factories
{
    // the connectors name this namespace in a using and call none of its types
    internal static class NamespaceMarker { }

    public partial class AnalysisCodeMappingCollectionFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public AnalysisCodeMappingCollectionFactory(params object[] args) : base(args) { }
        public static AnalysisCodeMappingCollectionFactory Factory { get; } = new AnalysisCodeMappingCollectionFactory();
        /// <summary>The stored analysis-code mappings of a business-object class (their ClassName field).</summary>
        public System.Collections.Generic.List<Sage.Accounting.Common.AnalysisCodeMapping> FetchForClass(string className)
            => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(System.Linq.Enumerable.OfType<Sage.Accounting.Common.AnalysisCodeMapping>(
                Sage.ObjectStore.ObjectStoreFiles.Load(typeof(Sage.Accounting.Common.AnalysisCodeMapping))), m => m["ClassName"] as string == className));
    }
}
