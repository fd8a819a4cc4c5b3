/*
 * Property names match the JSON members of a Salesforce composite response, whose
 * compositeResponse array holds one entry per subrequest with its body, status code and reference
 * id.
 */
using System.Collections.Generic;

namespace Pelrobex.Connectors.Salesforce.Dataflow.Model
{
    public class SuccessBody
    {
        public string id { get; set; }
    }

    public class ErrorBody
    {
        public string message { get; set; }
        public string errorCode { get; set; }
        public List<string> fields { get; set; }
    }

    public class CompositeResponse
    {
        /// <summary>
        /// Declared as object, so the body is left untyped when it is deserialized.
        /// </summary>
        public object body { get; set; }
        public int httpStatusCode { get; set; }
        public string referenceId { get; set; }
    }

    public class CompositeResponseRoot
    {
        public List<CompositeResponse> compositeResponse { get; set; }
    }
}
