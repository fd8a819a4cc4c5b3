using Fluxor;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ProcessTaskUseCase;

/// <summary>
/// Fluxor reducers for the process task state.
/// </summary>
public static class ProcessTaskReducers
{
}
