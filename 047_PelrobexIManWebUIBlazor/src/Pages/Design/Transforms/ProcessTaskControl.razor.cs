using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.JobDefinition.Model;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Edit control for the end-of-run process task and its merge fields.
/// </summary>
public partial class ProcessTaskControl : TransformEditorBase
{
    /// <summary>Loads this transform's setup.</summary>
    protected override void DispatchLoadActions()
    {
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.ProcessTaskUseCase.LoadProcessTaskAction(TransformHash));
    }

    /// <summary>
    /// The controls stay disabled until the process task has loaded, this editor is the active
    /// anchor, and the mapped fields are present.
    /// </summary>
    private ProcessTask _processTask;
    private bool _processTaskLoaded;
    private TransformFieldsDto _mappedFields;
    private List<MergeFieldRecord> _records;

    /// <summary>
    /// True once the process task and its mapped fields have loaded.
    /// </summary>
    protected bool ControlsEnabled =>
        _processTaskLoaded && IsActiveAnchor && _mappedFields != null;
}
