using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.IManWebUI.Blazor.Shared;
using Pelrobex.JobDefinition.Model;
using System.Text.RegularExpressions;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The reader Hierarchy section — a <c>HierarchyTreeView</c> over the record tree, with Delete,
/// Rename and Add confirmations, plus the Full Hierarchy popout and the hoist prompt.
/// </summary>
public partial class ReaderHierarchySection
{
    /// <summary>Alphanumeric transaction ids only.</summary>
    private const string RECORD_ID_PATTERN = @"^[a-zA-Z0-9]+$";
    private const string RECORD_ID_ERROR = "Transaction Ids can only contain alphanumeric characters.";
    // An id that already exists in the hierarchy is refused.
    private const string RECORD_ID_DUPLICATE_ERROR = "A transaction with this id already exists.";

    /// <summary>
    /// Caps how many records are listed before the rest is left to the Full Hierarchy popout.
    /// </summary>
    private const int VISIBLE_RECORD_LIMIT = 6;

    private HierarchyTreeView? _treeView;
    private HierarchyTreeView? _popoutTreeView;
    private bool _showDeleteConfirm;
    private string? _pendingDeleteRecordId;
    private List<string> _pendingDeleteDescendants = new();

    private bool _showRenameConfirm;
    private string? _pendingRenameRecordId;
    private string _renameNewId = string.Empty;
    private string? _renameError;

    private bool _showHoistPrompt;
    private string? _pendingHoistRecordId;
    private int _pendingHoistCount;

    private bool _showFullHierarchy;

    private string _newRecordId = string.Empty; // Add Record child id

    private string? _addError;

    /// <summary>The connector's hierarchy.</summary>
    [Parameter] public HierarchySetupDto? Setup { get; set; }

    /// <summary>The section heading.</summary>
    [Parameter] public string Title { get; set; } = "Hierarchy";

    /// <summary>The selected record id.</summary>
    [Parameter] public string? SelectedRecordId { get; set; }

    /// <summary>Whether edits are accepted.</summary>
    [Parameter] public bool Enabled { get; set; }

    /// <summary>Whether tree drag is enabled.</summary>
    [Parameter] public bool AllowDrag { get; set; }

    /// <summary>A mutation is in flight.</summary>
    [Parameter] public bool Busy { get; set; }

    /// <summary>Node selection handed up.</summary>
    [Parameter] public EventCallback<string> NodeSelected { get; set; }

    /// <summary>Hands a confirmed Delete to the owner; the <see cref="Setup"/> is not changed here.</summary>
    [Parameter] public EventCallback<string> DeleteRequested { get; set; }

    /// <summary>Hands a confirmed Rename to the owner; edits nothing here.</summary>
    [Parameter] public EventCallback<HierarchyRenameRequest> RenameRequested { get; set; }

    /// <summary>Hands a Reparent to the owner.</summary>
    [Parameter] public EventCallback<HierarchyReparentRequest> ReparentRequested { get; set; }

    /// <summary>Whether the record may be hoisted.</summary>
    [Parameter] public Func<string, bool>? CanHoist { get; set; }

    /// <summary>The default pivot count the hoist prompt offers for a record.</summary>
    [Parameter] public Func<string, int>? HoistDefaultCount { get; set; }

    /// <summary>Hands the confirmed hoist to the owner.</summary>
    [Parameter] public EventCallback<ReaderHoistRequest> HoistConfirmed { get; set; }

    /// <summary>Whether deleting a record also removes its descendants.</summary>
    [Parameter] public bool DeleteCascades { get; set; } = true;

    /// <summary>Whether Add Record is offered.</summary>
    [Parameter] public bool AllowAdd { get; set; }

    /// <summary>
    /// Hands an Add Record to the owner; the <see cref="Setup"/> is not changed here.
    /// </summary>
    [Parameter] public EventCallback<ReaderAddRecordRequest> AddRequested { get; set; }

    private int RecordCount => Setup?.Records?.Count ?? 0;

    /// <summary>Reparent needs an enabled hierarchy with more than the root: fewer than two records
    /// means there is nothing to reparent under.</summary>
    private bool ReparentEnabled => Enabled && (Setup?.Records?.Count ?? 0) > 1;

    /// <summary>Why drag is unavailable.</summary>
    private string? DragHint => AllowDrag
        ? null
        : (this.Busy
            ? "Hierarchy edits are disabled while a save is in flight."
            : (string.IsNullOrEmpty(this.Setup?.HierarchyFromRecordId)
                ? "Create the hierarchy root with Add Child Record before dragging."
                : (this.Enabled
                    ? "Hierarchy edits are disabled on the Read-Only tab."
                    : "Hierarchy drag is disabled on the Read-Only tab.")));

    /// <summary>
    /// Collects every descendant of the record depth-first into <paramref name="result"/>.
    /// <paramref name="collected"/> guards against a malformed tree cycling.
    /// </summary>
    private static void CollectDescendants(string recordId, ILookup<string, HierarchyRecordDto> byParent,
        HashSet<string> collected, List<string> result)
    {
        // ILookup returns an empty sequence for a missing key, so a leaf record ends the recursion
        // without a check.
        foreach (HierarchyRecordDto child in byParent[recordId])
        {
            // HashSet.Add returns false for an id already seen, so a cycle or a record reached
            // twice is neither listed again nor recursed into.
            if (collected.Add(child.RecordId))
            {
                result.Add(child.RecordId);
                CollectDescendants(child.RecordId, byParent, collected, result);
            }
        }
    }

    /// <summary>
    /// Delete-confirmation Start: close the dialog and hand the id to the owner.
    /// </summary>
    private async Task StartDeleteAsync()
    {
        // The pending id and descendant list are cleared before the callback, so the dialog never
        // shows a stale record while the owner works.
        this._showDeleteConfirm = false;
        string? recordId = this._pendingDeleteRecordId;
        this._pendingDeleteRecordId = null;
        this._pendingDeleteDescendants = new List<string>();

        // Dialog closes first, then the delete is handed on.
        if (string.IsNullOrEmpty(recordId))
        {
            // A confirm with no pending record only closes the dialog and raises nothing.
            return;
        }

        await this.DeleteRequested.InvokeAsync(recordId);
    }

    /// <summary>Hoist-prompt Start: close the prompt and hand the record and pivot count to the owner.</summary>
    private async Task StartHoistAsync()
    {
        // The pivot count is not reset here; it stays until the prompt is next opened and sets it
        // again.
        this._showHoistPrompt = false;
        string? recordId = this._pendingHoistRecordId;
        this._pendingHoistRecordId = null;

        if (string.IsNullOrEmpty(recordId))
        {
            return;
        }

        await this.HoistConfirmed.InvokeAsync(
            new ReaderHoistRequest { RecordId = recordId, PivotCount = this._pendingHoistCount });
    }

    /// <summary>Rename-confirmation Start: refuses a non-alphanumeric or already existing new id,
    /// otherwise closes the dialog and hands the rename to the owner.</summary>
    private async Task StartRenameAsync()
    {
        // The id is trimmed before matching, so "Ab1 " is accepted as "Ab1"; an empty or blank
        // entry fails the pattern, since + needs at least one character.
        string recordId = this._renameNewId.Trim();
        if (!Regex.IsMatch(recordId, RECORD_ID_PATTERN))
        {
            this._renameError = RECORD_ID_ERROR;
            return;
        }

        // Keeping the record's own id is not counted as a duplicate, so confirming an unchanged id
        // closes the dialog instead of showing an error.
        if (recordId != this._pendingRenameRecordId &&
            this.Setup?.Records?.Exists(r => r.RecordId == recordId) == true)
        {
            this._renameError = RECORD_ID_DUPLICATE_ERROR;
            return;
        }

        // Read before the pending id is cleared below, because the request needs the old id.
        string? recordIdToRename = this._pendingRenameRecordId;

        this._showRenameConfirm = false;
        this._pendingRenameRecordId = null;
        this._renameError = null;

        // An unchanged id or no pending record closes the dialog without handing a rename to the
        // owner.
        if (string.IsNullOrEmpty(recordIdToRename) || recordId == recordIdToRename)
        {
            return;
        }

        await this.RenameRequested.InvokeAsync(
            new HierarchyRenameRequest { RecordId = recordIdToRename, NewRecordId = recordId });
    }

    /// <summary>
    /// Add Record Start: validate the new id, then hand the add to the owner.
    /// </summary>
    private async Task StartAddAsync()
    {
        string recordId = this._newRecordId.Trim();
        // On failure the typed id is kept and only the error is set, so the user can correct it.
        if (!Regex.IsMatch(recordId, RECORD_ID_PATTERN))
        {
            this._addError = RECORD_ID_ERROR;
            return;
        }

        // Unlike rename, there is no own id to exempt, so any existing match is refused.
        if (this.Setup?.Records?.Exists(r => r.RecordId == recordId) == true)
        {
            this._addError = RECORD_ID_DUPLICATE_ERROR;
            return;
        }

        // Parent under the selected node, falling back to the hierarchy's from-record.
        string parentRecordId = this.SelectedRecordId is { Length: > 0 } selected
            && this.Setup?.Records?.Exists(r => r.RecordId == selected) == true
                ? selected
                : (this.Setup?.HierarchyFromRecordId ?? string.Empty);
        // Input and error are cleared before the owner is called, so a second click does not
        // resend the same id.
        this._newRecordId = string.Empty;
        this._addError = null;

        await this.AddRequested.InvokeAsync(new ReaderAddRecordRequest { RecordId = recordId, ParentRecordId = parentRecordId });
    }
}
