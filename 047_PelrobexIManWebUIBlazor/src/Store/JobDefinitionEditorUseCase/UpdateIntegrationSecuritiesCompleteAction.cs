/*
 * Immutable record carrying a list of integration security DTOs; the list is null unless passed to
 * the constructor or set in an initializer.
 */
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;

public record UpdateIntegrationSecuritiesCompleteAction
{
	public List<IntegrationSecurityDto> IntegrationSecurities { get; init; } = null!;

	public UpdateIntegrationSecuritiesCompleteAction()
	{
	}

	public UpdateIntegrationSecuritiesCompleteAction(List<IntegrationSecurityDto> integrationSecurities)
	{
	    IntegrationSecurities = integrationSecurities;
	}
}
