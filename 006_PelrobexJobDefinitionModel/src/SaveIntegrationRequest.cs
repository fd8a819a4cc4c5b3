/*
 * Request pairing a job definition model with a save type, and a record result exposing one
 * success flag.
 */
#nullable disable

using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model
{
    public record SaveIntegrationResult
    {
        public bool Success { get; set; }
    }

    public class SaveIntegrationRequest
    {
        public JobDefinitionModel JobDefinitionModel { get; set; }

        public JobDefinitionOpenFileType SaveType { get; set; }
    }
}
