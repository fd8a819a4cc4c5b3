/*
 * Trace entry tied to a transform by id and hash, carrying integer type, level, name and data.
 */
namespace Pelrobex.JobDefinition.Model;

public class ValidateTransformTrace
{
    public string TransformId { get; set; }
    public string TransformHash { get; set; }
    public int TraceType { get; set; }
    public int Level { get; set; }
    public string TraceName { get; set; }
    public string Data { get; set; }
}
