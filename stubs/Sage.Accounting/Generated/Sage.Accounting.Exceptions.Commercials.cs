// Stand-in for Sage 200's Sage.Accounting.Exceptions.Commercials namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Exceptions.Commercials
{
    public partial class CustomerAlreadyBelongsToPriceGroupException : System.Exception
    {
        public CustomerAlreadyBelongsToPriceGroupException() { }
        public CustomerAlreadyBelongsToPriceGroupException(string message) : base(message) { }
        public CustomerAlreadyBelongsToPriceGroupException(string message, System.Exception innerException) : base(message, innerException) { }
        public CustomerAlreadyBelongsToPriceGroupException(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20233Exception : System.Exception
    {
        public Ex20233Exception() { }
        public Ex20233Exception(string message) : base(message) { }
        public Ex20233Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20233Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }
}
