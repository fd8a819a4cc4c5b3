/*
 * With no explicit constructors, both strings are set only by object initializer.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateEmailGroupAction
{
	public string ReportGroupId { get; init; } = null!;
	public string EmailGroup { get; init; } = null!;
}
