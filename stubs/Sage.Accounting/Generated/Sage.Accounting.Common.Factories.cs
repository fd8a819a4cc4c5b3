// Stand-in for Sage 200's Sage.Accounting.Common.Factories namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Common.Factories
{
    public partial class AnalysisCodeMappingCollectionFactory : Sage.ObjectStore.BusinessObjectFactory
    {
        public AnalysisCodeMappingCollectionFactory(params object[] args) : base(args) { }
        public static AnalysisCodeMappingCollectionFactory Factory { get; } = new AnalysisCodeMappingCollectionFactory();
        /// <summary>The stored analysis-code mappings of a business-object class (their ClassName field).</summary>
        public Sage.Accounting.Common.AnalysisCodeMappingCollection FetchForClass(string className)
        {
            var mappings = new Sage.Accounting.Common.AnalysisCodeMappingCollection();
            foreach (Sage.ObjectStore.PersistentObject mapping in Sage.ObjectStore.ObjectStoreFiles.Load(typeof(Sage.Accounting.Common.AnalysisCodeMapping)))
            {
                if (mapping["ClassName"] as string == className)
                {
                    mappings.Add(mapping);
                }
            }
            return mappings;
        }
    }
}
