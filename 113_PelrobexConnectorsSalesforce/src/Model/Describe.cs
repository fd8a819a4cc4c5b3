using System.Collections.Generic;
using Newtonsoft.Json;

namespace Pelrobex.Connectors.Salesforce.Model
{
    // SFDC describeSObject JSON format: the full description of an object (the members its callers read).
    public class DescribeSObjectResult
    {
        public string name { get; set; }
        public string label { get; set; }
        public string labelPlural { get; set; }
        public bool createable { get; set; }
        public bool updateable { get; set; }
        public List<Field> fields { get; set; }
        public List<ChildRelationship> childRelationships { get; set; }
    }

    // SFDC describeGlobal JSON format: one object of the organisation's object list.
    public class DescribeGlobalSObjectResult
    {
        public string name { get; set; }
        public string label { get; set; }
    }
}

namespace Pelrobex.Connectors.Salesforce
{
    using Pelrobex.Connectors.Salesforce.Model;

    /// <summary>Reads the JSON the describe call returns into the object description the connector keeps.</summary>
    public class DescriptionResponseParser
    {
        public DescribeSObjectResultSmall ParseDescription(string response) => JsonConvert.DeserializeObject<DescribeSObjectResultSmall>(response);
    }
}
