using Fluxor;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.FieldMaps;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Sort editor component. Inherits the shared field-map infrastructure from
/// FieldMapEditorBase and declares its own capabilities and labels.
/// </summary>
public partial class Sort : FieldMapEditorBase
{
    /// <summary>
    /// Format placeholders: {0} is the sort key and {1} is the field that already holds it.
    /// </summary>
    private const string DUPLICATE_SORT_KEY_MESSAGE = "Sort key {0} is already assigned to field '{1}'.";

    private const string DIRECTION_ASCENDING_LABEL = "Ascending";
    private const string DIRECTION_DESCENDING_LABEL = "Descending";

    protected override FieldMapCapabilities DefaultCapabilities => FieldMapCapabilities.None;

    /// <summary>
    /// Flushes pending batch edits; when nothing was flushed, persists the field map directly.
    /// </summary>
    private async Task FlushAndPersistAsync()
    {
        // Persists directly only when the flush reports that it wrote nothing, so the field map is
        // saved once per call.
        if (!await FlushBatchEditsAsync())
            PersistFieldMap();
    }
}
