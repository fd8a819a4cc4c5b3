/*
 * Record pairing an integration id with a description, both set only by object initializer.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateJobDescriptionAction
{
	public string IntegrationId { get; init; } = null!;
	public string Description { get; init; } = null!;
}
