using System.Collections.Generic;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// One user's open job definition and its securities; the list is fixed and only its contents
    /// change.
    /// </summary>
    public class LoadedJobDefinitionState
    {
        public string UserId { get; set; }
        public JobDefinition JobDefinition { get; set; }
        public List<IntegrationSecurityDto> IntegrationSecurities { get; } = new List<IntegrationSecurityDto>();
        /// <summary>
        /// The schema readings of the loaded definition's readers, kept while it stays loaded.
        /// </summary>
        public Schema.SchemaDetectionCache SchemaDetections { get; } = new Schema.SchemaDetectionCache();
    }
}
