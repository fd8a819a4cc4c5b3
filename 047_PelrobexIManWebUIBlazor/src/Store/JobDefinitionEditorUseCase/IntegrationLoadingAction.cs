/*
 * Memberless signal record with no data; all instances are equal.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record IntegrationLoadingAction;
