// Stand-in for the message types of the Salesforce SOAP (partner API) proxy: the session header, the
// login, upsert and describe results and the partner sObject, with only the members this code base
// reads or sets. SforceService fills them.
using System.Xml;

namespace Pelrobex.Connectors.Salesforce.SForce
{
    public class SessionHeader
    {
        public string sessionId { get; set; }
    }

    public class LoginResult
    {
        public string serverUrl { get; set; }

        public string sessionId { get; set; }
    }

    /// <summary>A partner-API record: its type and its fields as elements named after them.</summary>
    public class sObject
    {
        public string type { get; set; }

        public XmlElement[] Any { get; set; }
    }

    public class UpsertResult
    {
        public bool success { get; set; }

        public bool created { get; set; }

        public Error[] errors { get; set; }
    }

    public class Error
    {
        public StatusCode statusCode { get; set; }

        public string message { get; set; }
    }

    public enum StatusCode
    {
        INVALID_TYPE,
        MISSING_ARGUMENT
    }

    public class DescribeGlobalResult
    {
        public string[] types { get; set; }
    }

    public class DescribeSObjectResult
    {
        public string label { get; set; }

        public Field[] fields { get; set; }
    }

    public class Field
    {
        public string name { get; set; }

        public string label { get; set; }

        public fieldType type { get; set; }
    }

    public enum fieldType
    {
        @string
    }
}
