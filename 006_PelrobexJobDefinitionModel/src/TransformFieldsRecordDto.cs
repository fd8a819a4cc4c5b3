/*
 * Lists the fields of one record; Fields starts as an empty list.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model;

public class TransformFieldsRecordDto
{
    public string RecordId { get; set; }
    public List<TransformFieldDto> Fields { get; set; } = new();
}
