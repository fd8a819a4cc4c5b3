/*
 * Result pairing a job id with the transform definition serialised as JSON.
 */
#nullable disable

namespace Pelrobex.JobDefinition.Model
{
    public class PreviewRunResult
    {
        public string JobId                { get; set; }
        public string TransformDefinitionJson { get; set; }
    }
}
