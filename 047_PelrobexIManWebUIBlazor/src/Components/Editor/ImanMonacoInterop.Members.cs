// The rest of ImanMonacoInterop (written from its callers): its services, and the editor's validation context kept by id
// for field completion (GetFieldsAsync).
using System.Collections.Concurrent;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Services;

namespace Pelrobex.IManWebUI.Blazor.Components.Editor;

public sealed partial class ImanMonacoInterop
{
    public ImanMonacoInterop(IJSRuntime js, IScriptCatalogueClient catalogueClient)
    {
        _js = js;
        _catalogueClient = catalogueClient;
        _gate = new SemaphoreSlim(1, 1);
        _contexts = new ConcurrentDictionary<string, ScriptValidationContext>();
    }

    public void RegisterEditor(string editorId, ScriptValidationContext context) => _contexts[editorId] = context;
}
