/*
 * Immutable record carrying one report group id string, null when built without an argument.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateReportGroupValueActionComplete
{
	public string ReportGroupId { get; init; } = null!;

	public UpdateReportGroupValueActionComplete()
	{
	}

	public UpdateReportGroupValueActionComplete(string reportGroupId)
	{
	    ReportGroupId = reportGroupId;
	}
}
