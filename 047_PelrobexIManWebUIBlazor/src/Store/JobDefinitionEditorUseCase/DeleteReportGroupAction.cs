/*
 * Immutable record carrying one report group id string, null when not supplied.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record DeleteReportGroupAction
{
	public string ReportGroupId { get; init; } = null!;

	public DeleteReportGroupAction()
	{
	}

	public DeleteReportGroupAction(string reportGroupId)
	{
	    ReportGroupId = reportGroupId;
	}
}
