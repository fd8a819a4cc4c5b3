using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Pelrobex.IManWebUI.Blazor.Components.ReparentTree
{
    /// <summary>
    /// The rest of ReparentTreeView (was missing): the tree rebuilt from its parameters, the row classes, checks
    /// and buttons, and the drag and drop that asks for a move.
    /// </summary>
    public partial class ReparentTreeView
    {
        protected override void OnParametersSet()
        {
            // New data ends the optimistic move overlay.
            if (_pendingMove != null && !Equals(DataVersion, _pendingMoveVersion))
            {
                _pendingMove = null;
                _pendingMoveVersion = null;
            }
            Rebuild();
        }

        /// <summary>A node's parent, with a pending move put in its place.</summary>
        private string EffectiveParentId(ReparentTreeNode node)
            => _pendingMove != null && _pendingMove.Id == node.Id ? _pendingMove.NewParentId : node.ParentId;

        private int DepthOf(ReparentTreeNode node) => _depths != null && _depths.TryGetValue(node.Id, out int depth) ? depth : 0;

        private int DepthClass(ReparentTreeNode node) => Math.Min(DepthOf(node), MAX_DEPTH_CLASS);

        private string NodeClasses(ReparentTreeNode node)
            => string.Join(" ", new[]
            {
                node.CssClasses,
                node.Id == SelectedId ? "selected" : null,
                node.Id == _dragSourceId ? "dragging" : null,
                node.Id == _dropTargetId ? "drop-target" : null,
                node.IsSelectable ? null : "not-selectable",
            }.Where(c => !string.IsNullOrEmpty(c)));

        private bool IsDraggable(ReparentTreeNode node) => Enabled && AllowDrag && (CanDrag == null || CanDrag(node));

        private bool? CheckStateOf(ReparentTreeNode node) => CheckState?.Invoke(node);

        private bool CheckboxEnabledFor(ReparentTreeNode node) => Enabled && (CheckboxEnabled == null || CheckboxEnabled(node));

        private Task OnCheckChanged(ReparentTreeNode node, ChangeEventArgs args)
            => CheckChanged.InvokeAsync(new ReparentTreeCheckRequest { Id = node.Id, Checked = args?.Value is true || string.Equals(args?.Value?.ToString(), "true", StringComparison.OrdinalIgnoreCase) });

        private bool ShowRename(ReparentTreeNode node) => Enabled && node.IsRenamable && RenameRequested.HasDelegate;

        private bool ShowDelete(ReparentTreeNode node) => Enabled && node.IsDeletable && DeleteRequested.HasDelegate;

        private void OnTreeDragEnter(DragEventArgs args) => _treeDragDepth++;

        /// <summary>Leaving the tree altogether clears the drop target.</summary>
        private void OnTreeDragLeave(DragEventArgs args)
        {
            if (--_treeDragDepth <= 0)
            {
                _treeDragDepth = 0;
                _dropTargetId = null;
            }
        }

        private void OnDragStart(ReparentTreeNode node)
        {
            if (IsDraggable(node))
                _dragSourceId = node.Id;
        }

        private void OnNodeDragEnter(ReparentTreeNode node)
        {
            if (RowAcceptsDrop(node))
                _dropTargetId = node.Id;
        }

        private void OnNodeDragOver(DragEventArgs args)
        {
        }

        private Task OnNodeDrop(ReparentTreeNode node) => HandleDropAsync(node);

        private void OnDragEnd(DragEventArgs args) => ClearDragState();

        private bool RowAcceptsDrop(ReparentTreeNode node)
            => !string.IsNullOrEmpty(_dragSourceId) && CanAcceptDrop(_dragSourceId, node.Id);

        /// <summary>The row dropped on is the new parent; else the row the drag last entered.</summary>
        private string ResolveDropTargetId(string nodeId) => nodeId ?? _dropTargetId;

        private void ClearDragState()
        {
            _dragSourceId = null;
            _dropTargetId = null;
            _treeDragDepth = 0;
        }

        /// <summary>
        /// A node may go under another node of this tree that takes drops, that is neither itself, its present parent
        /// nor one of its own descendants, and that the owner's CanDrop allows.
        /// </summary>
        private bool CanAcceptDrop(string dragId, string parentId)
        {
            if (!Enabled || !AllowDrag || string.IsNullOrEmpty(parentId) || dragId == parentId
                || _byId == null || !_byId.TryGetValue(dragId, out ReparentTreeNode dragged)
                || !_byId.TryGetValue(parentId, out ReparentTreeNode target))
                return false;
            if (EffectiveParentId(dragged) == parentId || (IsDropTarget != null && !IsDropTarget(target)))
                return false;
            for (string ancestor = parentId; !string.IsNullOrEmpty(ancestor) && _byId.TryGetValue(ancestor, out ReparentTreeNode up); ancestor = EffectiveParentId(up))
            {
                if (ancestor == dragId)
                    return false;
                if (ancestor == EffectiveParentId(up))
                    break;
            }
            return CanDrop == null || CanDrop(dragged, target);
        }
    }
}
