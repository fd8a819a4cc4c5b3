/*
 * Returns a field map together with a list of child transform hashes.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model;

public class UpdateFieldMapResponse
{
    public FieldMapDto FieldMap { get; set; }
    public List<string> ChildTransformHashes { get; set; }
}
