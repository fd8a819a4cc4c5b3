// Stand-in for Sage 200's Sage.Accounting.Exceptions.Financials namespace (assembly Sage.Accounting; the Sage 200 SDK is a host these machines lack): the types and
// members the Sage 200 connectors call. Business objects keep their fields in the Sage.ObjectStore property bag.
#pragma warning disable CS0067, CS0108, CS0114
namespace Sage.Accounting.Exceptions.Financials
{
    public partial class Ex20450Exception : System.Exception
    {
        public Ex20450Exception() { }
        public Ex20450Exception(string message) : base(message) { }
        public Ex20450Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20450Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20451Exception : System.Exception
    {
        public Ex20451Exception() { }
        public Ex20451Exception(string message) : base(message) { }
        public Ex20451Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20451Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }

    public partial class Ex20541Exception : System.Exception
    {
        public Ex20541Exception() { }
        public Ex20541Exception(string message) : base(message) { }
        public Ex20541Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Ex20541Exception(System.Exception innerException) : base(innerException?.Message, innerException) { }
    }
}
