/*
 * Data shapes for JSON replies: composite graph and tree responses, and the document upload result
 * list.
 */
using System.Collections.Generic;

namespace Pelrobex.Connectors.Salesforce.Dataflow.Model
{
    public class CompositeGraphResponse
    {
        public List<CompositeGraphItemResponseRoot> graphs { get; set; }
    }

    public class CompositeGraphItemResponseRoot
    {
        public string graphId { get; set; }
        public CompositeResponseRoot graphResponse { get; set; }
    }

    /// <summary>
    /// In DocumentResponseParser, statusCode becomes an audit entry's ResultCode and message
    /// becomes its ErrorReason.
    /// </summary>
    public class Error
    {
        public string statusCode { get; set; }
        public string message { get; set; }
        public List<string> fields { get; set; }
    }

    public class CreateTreeResponse
    {
        public bool hasErrors { get; set; }
        public List<Result> results { get; set; }
    }

    public class Result
    {
        public string referenceId { get; set; }
        public string id { get; set; }
        public List<Error> errors { get; set; }
    }

    public class DocumentResultRoot
    {
        public List<DocumentResult> documentResponse { get; set; }
    }

    /// <summary>
    /// One entry per uploaded record. DocumentProcessor fills these with JsonConvert, and
    /// DocumentResponseParser reads success, id and errors from them.
    /// </summary>
    public class DocumentResult
    {
        public bool success { get; set; }
        public string id { get; set; }
        public List<Error> errors { get; set; }
    }

}
