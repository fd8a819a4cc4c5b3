/*
 * Memberless record used as a signal; any two instances compare equal.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record DeleteReportGroupCompleteAction;
