/*
 * Carries one connector record's hash, identifiers, mapped field count and view options, whose
 * list starts empty, not null.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model;

public class SystemConnectorRecordDto
{
    public string RecordHash { get; set; }
    public string RecordId { get; set; }
    public string IncomingRecordId { get; set; }
    public int MappedFieldCount { get; set; }
    public List<SystemConnectorOptionDto> ViewOptions { get; set; } = new();
}
