/*
 * Request naming a transform by hash, with a flag for whether to run it.
 */
#nullable disable

namespace Pelrobex.JobDefinition.Model
{
    public class PreviewRunRequest
    {
        public string TransformHash { get; set; }
        public bool   Run           { get; set; }
    }
}
