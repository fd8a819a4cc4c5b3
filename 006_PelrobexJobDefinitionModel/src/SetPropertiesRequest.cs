/*
 * Request naming a node by hash, a target and string property pairs; all three default to null.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model 
{
    public class SetPropertiesRequest
    {
        public string NodeHash { get; set; } = null;

        public string Target { get; set; } = null;

        public Dictionary<string, string> Properties { get; set; } = null;
    }
}
