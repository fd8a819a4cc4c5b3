/*
 * Validates a transform, and a field mapping against a parent transform. Errors go into
 * JobDefinitionException lists: one set through SetErrorList, one passed to ValidateFieldMapping.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition;


public interface ITransformValidator
{
    void ValidateTransform(TransformDefinition tranDef);
    void SetErrorList(List<JobDefinitionException> errorList);
    void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef,
        List<JobDefinitionException> errorList);
}
