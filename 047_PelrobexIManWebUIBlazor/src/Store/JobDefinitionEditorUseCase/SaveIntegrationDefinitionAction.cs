/*
 * Memberless signal record with no data; all instances compare equal.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record SaveIntegrationDefinitionAction;
