using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Pelrobex.IManWebUI.Blazor.Components.ReparentTree
{
    /// <summary>
    /// A tree of nodes arranged by parent with per-row drag-to-reparent.
    /// Dragging a row onto another row requests a move of the dragged node under that node
    /// via <see cref="ReparentRequested"/> - the consumer persists it and re-supplies <c>Nodes</c>.
    /// Optionally renders a checkbox per node via <see cref="CheckState"/> and <see cref="CheckChanged"/>.
    /// </summary>
    public partial class ReparentTreeView : ComponentBase
    {
        private const int MAX_DEPTH_CLASS = 12;

        private List<ReparentTreeNode> _ordered;
        private Dictionary<string, ReparentTreeNode> _byId;
        private Dictionary<string, int> _depths;
        private string _dragSourceId;
        private string _dropTargetId;
        private int _treeDragDepth;

        // Optimistic move overlay: the request being applied locally plus param.DataVersion
        // captured at move time. Cleared once the new DataVersion arrives.
        private ReparentTreeRequest _pendingMove;
        private object _pendingMoveVersion;

        [Parameter] public IReadOnlyList<ReparentTreeNode> Nodes { get; set; }
        /// <summary>
        /// Opaque token that changes every time Nodes is replaced, used to detect that
        /// external data caught up with an optimistic move. Pass an incrementing counter, or a
        /// string summarising the data you submit.
        /// </summary>
        [Parameter] public object DataVersion { get; set; }
        [Parameter] public string SelectedId { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public bool AllowDrag { get; set; } = true;
        /// <summary>
        /// When true the moved node stays at its optimistic position while ReparentRequested is
        /// awaited, until the next DataVersion. Disable when the consumer rejects some moves and
        /// wants the snap-back feedback.
        /// </summary>
        [Parameter] public bool OptimisticMoves { get; set; } = true;
        /// <summary>
        /// Controls whether a row can be dragged. Null means drag ordering is governed by AllowDrag only.
        /// </summary>
        [Parameter] public Func<ReparentTreeNode, bool> CanDrag { get; set; }
        /// <summary>
        /// When non-null, drop targets are decided by this predicate instead of the default (every node may
        /// receive a drop).
        /// </summary>
        [Parameter] public Func<ReparentTreeNode, bool> IsDropTarget { get; set; }
        /// <summary>
        /// Decides whether the dragged node may be dropped onto the candidate target row, in addition to the
        /// built-in reparent rule (the target is not the dragged node and not one of its descendants).
        /// </summary>
        [Parameter] public Func<ReparentTreeNode, ReparentTreeNode, bool> CanDrop { get; set; }
        [Parameter] public EventCallback<string> NodeSelected { get; set; }
        [Parameter] public EventCallback<string> DeleteRequested { get; set; }
        [Parameter] public EventCallback<string> RenameRequested { get; set; }
        [Parameter] public EventCallback<ReparentTreeRequest> ReparentRequested { get; set; }
        /// <summary>
        /// Returns the checkbox state for a node, with null meaning no checkbox is rendered.
        /// Leave null for a read-only nav tree.
        /// </summary>
        [Parameter] public Func<ReparentTreeNode, bool?> CheckState { get; set; }
        /// <summary>
        /// Optional per-node gate for the checkbox. When false the checkbox is disabled.
        /// </summary>
        [Parameter] public Func<ReparentTreeNode, bool> CheckboxEnabled { get; set; }
        [Parameter] public EventCallback<ReparentTreeCheckRequest> CheckChanged { get; set; }

        public bool HasPendingMove => _pendingMove != null;

        private void Rebuild()
        {
            _ordered = new List<ReparentTreeNode>();
            _depths = new Dictionary<string, int>();
            _byId = new Dictionary<string, ReparentTreeNode>();

            // Null entries in Nodes are dropped here, so no later step has to check for them. An
            // empty or null Nodes gives an empty tree.
            List<ReparentTreeNode> source = (Nodes ?? new List<ReparentTreeNode>()).Where(n => n != null).ToList();
            foreach (ReparentTreeNode node in source)
            {
                // When two nodes share an Id, the first one wins the lookup. Both still take part
                // in parent grouping and the root scan below.
                if (!_byId.ContainsKey(node.Id))
                {
                    _byId.Add(node.Id, node);
                }
            }

            // Children are grouped by their effective parent, which puts any pending optimistic
            // move into the shape. A missing parent is filed under the "" key so the lookup never
            // gets a null key.
            ILookup<string, ReparentTreeNode> byParent = source.ToLookup(n => EffectiveParentId(n) ?? "");
            HashSet<string> visited = new HashSet<string>();

            // Roots are nodes whose parent is absent or unknown to this tree.
            foreach (ReparentTreeNode node in source)
            {
                string parentId = EffectiveParentId(node);
                // A node whose parent Id names no node in this list becomes a root at depth 0.
                // Orphans stay visible instead of disappearing.
                if (string.IsNullOrEmpty(parentId) || !_byId.ContainsKey(parentId))
                {
                    Append(node, 0, byParent, visited);
                }
            }
        }

        /// <summary>
        /// Depth-first pre-order walk, so each node comes directly before its subtree in _ordered.
        /// For example, A with child B with child C gives A(0), B(1), C(2).
        /// </summary>
        private void Append(ReparentTreeNode node, int depth, ILookup<string, ReparentTreeNode> byParent, HashSet<string> visited)
        {
            // A node that was already appended is skipped. This stops a cycle in the data from
            // recursing forever, and it also means a duplicate Id is rendered only once.
            if (!visited.Add(node.Id))
            {
                return; // guard against a cycle in bad data
            }
            _ordered.Add(node);
            _depths[node.Id] = depth;
            foreach (ReparentTreeNode child in byParent[node.Id].Where(c => c != null))
            {
                Append(child, depth + 1, byParent, visited);
            }
        }

        /// <summary>
        /// The sequence numbers are fixed per source position and must stay constant across
        /// renders, or Blazor's diffing will mismatch frames. Loops reuse the same numbers for
        /// every row.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Each row is a native draggable div; rows are keyed by Id so
            // Blazor keeps one DOM element per id across reparent-driven re-renders.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "hierarchy-tree");
            __builder.AddAttribute(2, "role", "tree");
            __builder.AddAttribute(3, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, OnTreeDragEnter));
            __builder.AddAttribute(4, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, OnTreeDragLeave));
            // This attribute carries the scoped CSS marker, so the component's stylesheet rules
            // apply to the element.
            __builder.AddAttribute(5, "b-g3l9rjhacg");
            __builder.OpenElement(6, "ul");
            __builder.AddAttribute(7, "class", "hierarchy-tree-list");
            __builder.AddAttribute(8, "b-g3l9rjhacg");
            foreach (ReparentTreeNode node in _ordered)
            {
                __builder.OpenElement(9, "li");
                __builder.AddAttribute(10, "class", "hierarchy-tree-item depth-" + DepthClass(node));
                __builder.AddAttribute(11, "role", "treeitem");
                __builder.AddAttribute(12, "aria-level", DepthOf(node) + 1);
                __builder.AddAttribute(13, "b-g3l9rjhacg");
                // Keying by Id requires Ids to be unique within _ordered. The visited set
                // guarantees that here.
                __builder.SetKey(node.Id);
                __builder.OpenElement(14, "div");
                __builder.AddAttribute(15, "class", "hierarchy-tree-node " + NodeClasses(node));
                __builder.AddAttribute(16, "draggable", IsDraggable(node) ? "true" : null);
                __builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NodeSelected.InvokeAsync(node.Id)));
                __builder.AddAttribute(18, "ondragstart", EventCallback.Factory.Create<DragEventArgs>(this, () => OnDragStart(node)));
                __builder.AddAttribute(19, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, () => OnNodeDragEnter(node)));
                __builder.AddAttribute(20, "ondragover", EventCallback.Factory.Create<DragEventArgs>(this, OnNodeDragOver));
                // The browser treats a row as a valid drop target only when dragover's default is
                // prevented. Rows that refuse the drop therefore show the no-drop cursor and never
                // fire ondrop.
                __builder.AddEventPreventDefaultAttribute(21, "ondragover", RowAcceptsDrop(node));
                __builder.AddAttribute(22, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, () => OnNodeDrop(node)));
                // Preventing default on drop stops the browser from carrying out its own drop
                // action, such as navigating to dragged content.
                __builder.AddEventPreventDefaultAttribute(23, "ondrop", true);
                __builder.AddAttribute(24, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, OnDragEnd));
                __builder.AddAttribute(25, "b-g3l9rjhacg");
                if (CheckStateOf(node).HasValue)
                {
                    __builder.OpenElement(26, "input");
                    __builder.AddAttribute(27, "type", "checkbox");
                    __builder.AddAttribute(28, "class", "hierarchy-tree-check");
                    // This is evaluated a second time, so CheckState should be a cheap,
                    // side-effect-free function.
                    __builder.AddAttribute(29, "checked", CheckStateOf(node).GetValueOrDefault());
                    __builder.AddAttribute(30, "disabled", !CheckboxEnabledFor(node));
                    __builder.AddAttribute(31, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, args => OnCheckChanged(node, args)));
                    // Stopping propagation keeps a checkbox click from also reaching the row's
                    // onclick, which would select the row.
                    __builder.AddEventStopPropagationAttribute(32, "onclick", true);
                    __builder.AddAttribute(33, "b-g3l9rjhacg");
                    __builder.CloseElement();
                }
                __builder.OpenElement(34, "span");
                __builder.AddAttribute(35, "class", "hierarchy-tree-id");
                __builder.AddAttribute(36, "title", node.Description);
                __builder.AddAttribute(37, "b-g3l9rjhacg");
                __builder.AddContent(38, node.Id);
                __builder.CloseElement();
                foreach (string badge in node.Badges ?? Array.Empty<string>())
                {
                    __builder.OpenElement(39, "span");
                    __builder.AddAttribute(40, "class", "hierarchy-tree-badge");
                    __builder.AddAttribute(41, "b-g3l9rjhacg");
                    __builder.AddContent(42, badge);
                    __builder.CloseElement();
                }
                if (ShowRename(node))
                {
                    __builder.OpenElement(43, "button");
                    __builder.AddAttribute(44, "type", "button");
                    __builder.AddAttribute(45, "class", "hierarchy-tree-rename");
                    __builder.AddAttribute(46, "title", "Rename " + node.Id);
                    __builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RenameRequested.InvokeAsync(node.Id)));
                    // Stopping propagation keeps this button's click from also selecting the row.
                    __builder.AddEventStopPropagationAttribute(48, "onclick", true);
                    __builder.AddAttribute(49, "b-g3l9rjhacg");
                    __builder.AddContent(50, "✎");
                    __builder.CloseElement();
                }
                if (ShowDelete(node))
                {
                    __builder.OpenElement(51, "button");
                    __builder.AddAttribute(52, "type", "button");
                    __builder.AddAttribute(53, "class", "hierarchy-tree-delete");
                    __builder.AddAttribute(54, "title", "Remove " + node.Id);
                    __builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteRequested.InvokeAsync(node.Id)));
                    // Stopping propagation keeps this button's click from also selecting the row.
                    __builder.AddEventStopPropagationAttribute(56, "onclick", true);
                    __builder.AddAttribute(57, "b-g3l9rjhacg");
                    __builder.AddContent(58, "✕");
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
        }

        private async Task HandleDropAsync(ReparentTreeNode node)
        {
            // The drag source and target are read before ClearDragState resets them.
            string dragId = _dragSourceId;
            string parentId = ResolveDropTargetId(node.Id);
            ClearDragState();

            // Drops are ignored when no drag was started from a row in this tree, such as a drag
            // that came from outside, or when the move is not allowed.
            if (string.IsNullOrEmpty(dragId) || !CanAcceptDrop(dragId, parentId))
            {
                return;
            }

            ReparentTreeRequest request = new ReparentTreeRequest { Id = dragId, NewParentId = parentId };

            // Optimistic: move the row locally now and keep it there until the consumer's
            // fresh data (new DataVersion) confirms - no snap-back while side effects run.
            if (OptimisticMoves)
            {
                // The request and the DataVersion it was made under are recorded before Rebuild,
                // so the rebuilt order already shows the move. The overlay ends once a different
                // DataVersion arrives.
                _pendingMove = request;
                _pendingMoveVersion = DataVersion;
                Rebuild();
            }
            // When OptimisticMoves is off, the tree keeps the old shape until the consumer
            // supplies new Nodes. A rejected move therefore just snaps back.
            await ReparentRequested.InvokeAsync(request);
        }
    }
}
