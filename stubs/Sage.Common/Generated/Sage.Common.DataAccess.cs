// Stand-in for Sage 200's Sage.Common.DataAccess namespace (assembly Sage.Common; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Common.DataAccess
{
    public partial class BusinessObject : Sage.ObjectStore.PersistentObject
    {
        public BusinessObject(params object[] args) : base(args) { }
    }
}
