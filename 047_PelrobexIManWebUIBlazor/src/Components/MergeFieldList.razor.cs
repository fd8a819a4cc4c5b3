/*
 * Edits an ordered list of merge-field strings held as rows with ids. It supports text edits,
 * drag-and-drop reordering and confirmed deletion, and each change calls Emit.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public partial class MergeFieldList : ComponentBase
    {
        [Parameter] public List<string> Items { get; set; }
        [Parameter] public EventCallback<List<string>> ItemsChanged { get; set; }

        /// <summary>Registered fields available to the editor.</summary>
        [Parameter] public List<MergeFieldRecord> Records { get; set; }

        [Parameter] public bool Enabled { get; set; } = true;

        /// <summary>Prefix for this control's rendered ids.</summary>
        [Parameter] public string IdPrefix { get; set; } = "iman-merge";

        [Parameter] public string DeleteConfirmationMessage { get; set; } = "Really delete this merge field content?";

        [Parameter] public string Placeholder { get; set; } = "[@type_here]";

        private ConfirmDialog<string> _deleteDialog;
        private List<MergeFieldListRow> _rows = new();
        private int _nextId;
        /// <summary>
        /// -1 marks that no delete is pending and no drag is active; otherwise these are indexes
        /// into _rows.
        /// </summary>
        private int _pendingDeleteIndex = -1;
        private int _dragFrom = -1;
        private int _dragOverIndex = -1;

        private async Task MoveItem(int from, int to)
        {
            // Out-of-range indexes or an unchanged position make the move a no-op with no Emit.
            // Moving 0 to 2 in [A,B,C] first removes A to give [B,C], then inserts it at 2 to give
            // [B,C,A].
            if (from < 0 || from >= _rows.Count || to < 0 || to >= _rows.Count || from == to)
                return;

            var row = _rows[from];
            _rows.RemoveAt(from);
            _rows.Insert(to, row);

            await Emit();
            StateHasChanged();
        }

        private async Task OnDeleteConfirmed(bool confirmed)
        {
            // The index is checked against the current row count before removal. The pending index
            // is cleared whether or not the user confirmed.
            if (confirmed && _pendingDeleteIndex >= 0 && _pendingDeleteIndex < _rows.Count)
            {
                _rows.RemoveAt(_pendingDeleteIndex);
                EnsureAtLeastOneRow();
                await Emit();
            }

            _pendingDeleteIndex = -1;
            StateHasChanged();
        }

        private async Task OnTextChanged(MergeFieldListRow row, string value)
        {
            if (row.Text == value)
                return;

            row.Text = value;
            await Emit();
        }

        private async Task OnDrop(int index)
        {
            // Drag state is cleared before the move, so a drop with no recorded drag source (-1)
            // only resets the state.
            var from = _dragFrom;
            _dragFrom = -1;
            _dragOverIndex = -1;
            if (from >= 0)
                await MoveItem(from, index);
        }
    }

    public sealed class MergeFieldListRow
    {
        public int Id { get; set; }
        public string Text { get; set; }
    }
}
