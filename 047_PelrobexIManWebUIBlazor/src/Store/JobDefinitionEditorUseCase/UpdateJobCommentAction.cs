/*
 * Record carrying one comment string, set only through an object initializer.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateJobCommentAction
{
	public string Comment { get; init; } = null!;
}
