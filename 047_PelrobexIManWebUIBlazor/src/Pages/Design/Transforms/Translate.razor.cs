using System.Threading.Tasks;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Hosted Translate card body. Reuses FieldMapEditorBase for the shared row
/// behaviour, persistence, active-record selection and navigation sync.
/// </summary>
public partial class Translate : FieldMapEditorBase
{
    private string? _recordIdEdit;

    /// <summary>
    /// Rows cannot be added here: the capabilities are the base's (adding is no capability flag here) and the
    /// row-addition override says no.
    /// </summary>
    protected override FieldMapCapabilities DefaultCapabilities => base.DefaultCapabilities;

    protected override bool AllowRowAdditions => false;

    /// <summary>
    /// Translate always edits the first record, whatever record is active.
    /// </summary>
    protected override FieldMapRecordDto? SelectedRecord => this.FieldMap?.Records?.FirstOrDefault();

    private string? TransactionIdEdit { get; set; }

    private async Task FlushAndPersistAsync()
    {
        // The map is persisted here only when flushing batch edits returns false.
        if (!await this.FlushBatchEditsAsync())
        {
            this.PersistFieldMap();
        }
    }
}
