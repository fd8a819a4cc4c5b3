using Fluxor;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.TransformDetails;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

/// <summary>
/// Fluxor reducers for the reader setup state.
/// </summary>
public static class ReaderSetupReducers
{
}
