/*
 * Immutable record carrying one report group model, null unless supplied through the constructor
 * or an initializer.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record AddReportGroupCompleteAction
{
	public ReportGroupModel AddedReportGroupModel { get; init; } = null!;

	public AddReportGroupCompleteAction()
	{
	}

	public AddReportGroupCompleteAction(ReportGroupModel addedReportGroupModel)
	{
	    AddedReportGroupModel = addedReportGroupModel;
	}
}
