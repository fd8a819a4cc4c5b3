// Stand-in for Sage 200's Sage.Common.Exceptions namespace (assembly Sage.Common; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Common.Exceptions
{
    public partial class ApplicationException : System.Exception
    {
        public ApplicationException() { }
        public ApplicationException(string message) : base(message) { }
        public ApplicationException(string message, System.Exception innerException) : base(message, innerException) { }
        public ApplicationException(System.Exception innerException) : base(innerException?.Message, innerException) { }
        public dynamic Number { get; set; }
    }
}
