// Stand-in for Sage 200's Sage.Accounting.Financials namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Financials
{
    public partial class Currency : Sage.ObjectStore.MetaDataObject
    {
        public Currency(params object[] args) : base(args) { }
    }

}
