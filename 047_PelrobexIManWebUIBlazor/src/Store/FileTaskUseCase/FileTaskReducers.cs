using Fluxor;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FileTaskUseCase;

/// <summary>
/// Fluxor reducers for the file task state.
/// </summary>
public static class FileTaskReducers
{
}
