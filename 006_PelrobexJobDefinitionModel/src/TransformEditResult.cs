/*
 * Outcome of a transform edit: success flag, transform hash, field id, error text.
 */
namespace Pelrobex.JobDefinition.Model;

public class TransformEditResult
{
    public bool IsOK { get; set; }
    public string TransformHash { get; set; }
    public string FieldId { get; set; }
    public string Error { get; set; }
}
