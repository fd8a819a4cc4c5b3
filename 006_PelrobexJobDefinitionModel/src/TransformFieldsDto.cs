/*
 * Groups per-record field lists under one transform hash; Records starts empty.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model;

public class TransformFieldsDto
{
    public string TransformHash { get; set; }
    public List<TransformFieldsRecordDto> Records { get; set; } = new();
}
