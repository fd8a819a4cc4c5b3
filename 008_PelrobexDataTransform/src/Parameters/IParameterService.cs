/*
 * Returns a list of TransformTaskFieldReplacement parameters.
 */
namespace Pelrobex.Data.Transform.Parameters;

using System.Collections.Generic;

public interface IParameterService
{
    List<TransformTaskFieldReplacement> GetParameters();
}
