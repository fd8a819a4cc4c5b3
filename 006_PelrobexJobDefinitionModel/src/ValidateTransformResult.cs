/*
 * Validation outcome: status, error, elapsed milliseconds, traces, and output data as a sample
 * with a truncation flag plus in full.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model;

public class ValidateTransformResult
{
    public string TransformHash { get; set; }
    public ValidateTransformStatus Status { get; set; }
    public string Error { get; set; }
    public long DurationMs { get; set; }
    public List<ValidateTransformTrace> Traces { get; set; }
    public string DataSample { get; set; }
    public bool DataSampleTruncated { get; set; }
    public string DataFull { get; set; }
}
