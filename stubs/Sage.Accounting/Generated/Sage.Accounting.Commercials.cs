// Stand-in for Sage 200's Sage.Accounting.Commercials namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Commercials
{
    // the connectors name this namespace in a using and call none of its types
    internal static class NamespaceMarker { }
}
