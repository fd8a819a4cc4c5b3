/*
 * Immutable record carrying one audit-report enum value; the parameterless form leaves it at the
 * enum's zero value.
 */
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateProduceAuditReportChange
{
	public eJobSendAuditReport ProduceAuditReport { get; init; }

	public UpdateProduceAuditReportChange()
	{
	}

	public UpdateProduceAuditReportChange(eJobSendAuditReport produceAuditReport)
	{
	    ProduceAuditReport = produceAuditReport;
	}
}
