/*
 * Pairs a transform definition with its parent definition for one step of a scheduled run. The
 * hash is read through from the definition, and the parent is null at the head of the chain.
 */
using Pelrobex.JobDefinition;

namespace Pelrobex.InternalServices.DataService.Services
{
    public class TransformJob
    {
        public TransformJob(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            TransformDefinition = transformDef;
            ParentTransformDefinition = parentTransformDef;
        }
        public string TransformHash => TransformDefinition.HashCode;
        public TransformDefinition TransformDefinition { get; }
        public TransformDefinition? ParentTransformDefinition { get; }
    }
}
