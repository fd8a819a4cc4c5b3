/*
 * Edits the filter transform: the load action is keyed by the transform hash, and the selected
 * record condition is found by its hash among the loaded conditions.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.Navigations;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Editor for the filter transform.
/// </summary>
public partial class Filter : TransformEditorBase
{
    /// <summary>Loads this transform's setup.</summary>
    protected override void DispatchLoadActions()
    {
        Dispatcher.Dispatch(new Pelrobex.IManWebUI.Blazor.Store.FilterUseCase.LoadFilterAction(TransformHash));
    }

    #region State

    /// <summary>Filter record conditions.</summary>
    private List<FilterRecordCondition>? _records;

    /// <summary>ItemId of the currently-selected record.</summary>
    private string? _selectedRecordHash;

    /// <summary>
    /// Null when nothing is selected, when no conditions are loaded, or when no RecordHash matches;
    /// if two conditions share a hash, the first one wins.
    /// </summary>
    protected FilterRecordCondition? SelectedRecord => this._selectedRecordHash is null
        ? null
        : this._records?.FirstOrDefault(c => c.RecordHash == this._selectedRecordHash);

    #endregion
}
