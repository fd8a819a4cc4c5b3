/*
 * Immutable record pairing a report group id with a new email subject; both stay null unless
 * passed in or initialized.
 */
namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateEmailSubjectAction
{
	public string ReportGroupId { get; init; } = null!;
	public string EmailSubject { get; init; } = null!;

	public UpdateEmailSubjectAction()
	{
	}

	public UpdateEmailSubjectAction(string reportGroupId, string emailSubject)
	{
	    ReportGroupId = reportGroupId;
	    EmailSubject = emailSubject;
	}
}
