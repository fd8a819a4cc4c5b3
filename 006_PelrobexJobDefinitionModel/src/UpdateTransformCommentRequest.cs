/*
 * Pairs a transform hash with the comment text to set.
 */
namespace Pelrobex.JobDefinition.Model;

public class UpdateTransformCommentRequest
{
    public string TransformHash { get; set; }

    public string Comment { get; set; }
}
