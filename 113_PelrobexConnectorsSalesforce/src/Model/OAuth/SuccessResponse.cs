/*
 * Result of a record write; httpStatus is JsonIgnore'd, so JSON neither fills nor writes it.
 */
using Newtonsoft.Json;

namespace Pelrobex.Connectors.Salesforce.Model.OAuth
{
    public class SuccessResponse
    {
        public string id { get; set; }
        public string success { get; set; }
        public object errors { get; set; }

        [JsonIgnore]
        public System.Net.HttpStatusCode httpStatus { get; set; }
    }


}
