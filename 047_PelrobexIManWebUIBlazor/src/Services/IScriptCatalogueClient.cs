using System.Collections.Generic;
using Pelrobex.JobDefinition.Model.ScriptEvaluator;

namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// Client for the server-side completion catalogue — built-in repertoire functions and the transform's live
/// output fields
/// </summary>
public interface IScriptCatalogueClient
{
    /// <summary>
    /// Functions don't depend on a transform. Fields are per transform hash and record id.
    /// </summary>
    Task<IReadOnlyList<FunctionCatalogueEntry>> GetFunctionsAsync();
    Task<IReadOnlyList<FieldCatalogueEntry>> GetFieldsAsync(string transformHash, string recordId);
}
