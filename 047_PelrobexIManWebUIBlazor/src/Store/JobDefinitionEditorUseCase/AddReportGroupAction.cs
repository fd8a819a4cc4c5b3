namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

/// <summary>
/// Creates a report group with its email recipients and subject.
/// </summary>
public record AddReportGroupAction
{
	public string ReportGroupId { get; init; } = null!;
	public string EmailGroup { get; init; } = null!;
	public string EmailSubject { get; init; } = null!;
	/// <summary>The key (HashCode) the new group is stored under, so the effect finds it after the save.</summary>
	public string NewReportGroupUuid { get; init; } = System.Guid.NewGuid().ToString();

	public AddReportGroupAction()
	{
	}

	/// <summary>The name the user typed is the group's id.</summary>
	public AddReportGroupAction(string ReportGroupName, string EmailGroupId, string EmailSubject)
	{
		ReportGroupId = ReportGroupName;
		EmailGroup = EmailGroupId;
		this.EmailSubject = EmailSubject;
	}
}
