/*
 * Request pairing a job definition model with a save type, and a result holding one success flag.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model
{
    public class CloseIntegrationRequest
    {
        public JobDefinitionModel JobDefinitionModel { get; set; }

        public JobDefinitionOpenFileType SaveType { get; set; }
    }


    public class CloseIntegrationResult
    {
        public bool OK { get; set; }
    }
}
