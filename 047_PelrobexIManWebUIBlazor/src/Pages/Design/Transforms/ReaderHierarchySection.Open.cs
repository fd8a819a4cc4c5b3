using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The rest of ReaderHierarchySection (was missing): opening its delete confirmation (with the descendants a cascading
/// delete takes), its rename dialog and its hoist prompt, from the tree's requests.
/// </summary>
public partial class ReaderHierarchySection
{
    private void OpenDeleteConfirm(string recordId)
    {
        _pendingDeleteRecordId = recordId;
        _pendingDeleteDescendants = new List<string>();
        if (DeleteCascades && Setup?.Records != null)
        {
            ILookup<string, HierarchyRecordDto> byParent = Setup.Records
                .Where(r => r.ParentRecordId != null).ToLookup(r => r.ParentRecordId);
            CollectDescendants(recordId, byParent, new HashSet<string> { recordId }, _pendingDeleteDescendants);
        }
        _showDeleteConfirm = true;
    }

    private void OpenRename(string recordId)
    {
        _pendingRenameRecordId = recordId;
        _renameNewId = recordId;
        _renameError = null;
        _showRenameConfirm = true;
    }

    private void OpenHoist(string recordId)
    {
        _pendingHoistRecordId = recordId;
        _pendingHoistCount = HoistDefaultCount?.Invoke(recordId) ?? 1;
        _showHoistPrompt = true;
    }

    private void CloseDialogs()
    {
        _showDeleteConfirm = _showRenameConfirm = _showHoistPrompt = false;
        _pendingDeleteRecordId = _pendingRenameRecordId = _pendingHoistRecordId = null;
    }
}
