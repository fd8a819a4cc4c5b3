/*
 * Holds a JSON response in which each Result ties a request referenceId to either a created record
 * id or a list of Error entries, while hasErrors flags the response as a whole.
 */
using Newtonsoft.Json;
using Pelrobex.Connectors.Salesforce.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Salesforce.Datafow.Model
{
    public class CreateTreeResponse 
    {
        public bool hasErrors { get; set; }
        public List<Result> results { get; set; }
    }

    public class Error 
    {
        public string statusCode { get; set; }
        public string message { get; set; }
        public List<string> fields { get; set; }
    }

    public class Result 
    {
        public string referenceId { get; set; }
        public string id { get; set; }
        public List<Error> errors { get; set; }
    }

}
