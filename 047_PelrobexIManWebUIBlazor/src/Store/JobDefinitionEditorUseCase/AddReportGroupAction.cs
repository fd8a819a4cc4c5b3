namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

/// <summary>
/// Creates a report group with its email recipients and subject.
/// </summary>
public record AddReportGroupAction
{
	public string ReportGroupId { get; init; } = null!;
	public string EmailGroup { get; init; } = null!;
	public string EmailSubject { get; init; } = null!;
}
